/*
 * Checks the string-driven query extensions against a fixed four-person list: the integer range
 * test, sorting and filtering by property name, the element type of a query, and what happens on
 * empty names, null sources, unknown properties and unknown operations. Each test builds a fresh
 * query from People and compares joined names, so expected strings follow the list order Tom, Ann,
 * Olga, Bob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SplashDemo.Infrastructure.Tests
{
    public class ExtensionsTests
    {
        public class Home
        {
            public string Name { get; set; }
        }

        public class Person
        {
            public string Name { get; set; }
            public int Age { get; set; }
            /// <summary>
            /// Only Ann has a Rank and the others leave it null, so the Rank case also covers
            /// filtering on a nullable property.
            /// </summary>
            public int? Rank { get; set; }
            public Home Home { get; set; }
        }

        private static IQueryable<Person> People()
        {
            return new List<Person>
            {
                new Person { Name = "Tom", Age = 40, Home = new Home { Name = "Paris" } },
                new Person { Name = "Ann", Age = 25, Rank = 2, Home = new Home { Name = "Oslo" } },
                new Person { Name = "Olga", Age = 35, Home = new Home { Name = "Oslo" } },
                new Person { Name = "Bob", Age = 30, Home = new Home { Name = "Rome" } },
            }.AsQueryable();
        }

        /// <summary>
        /// Joins names with commas and no spaces, the format every expected string uses.
        /// </summary>
        private static string Names(IQueryable<Person> query)
        {
            return string.Join(",", query.Select(p => p.Name));
        }

        /// <summary>
        /// With bounds 5 and 10, 5 counts as inside while 4 and 10 fall outside.
        /// </summary>
        [Theory]
        [InlineData(4, false)]
        [InlineData(5, true)]
        [InlineData(10, false)]
        public void BetweenIncludesLowerBoundAndExcludesUpperBound(int a, bool expected)
        {
            Assert.Equal(expected, a.Between(5, 10));
        }

        [Fact]
        public void SortByOrdersByNamedPropertyEitherWay()
        {
            Assert.Equal("Ann,Bob,Olga,Tom", Names(People().SortBy("Name", false)));
            Assert.Equal("Tom,Olga,Bob,Ann", Names(People().SortBy("Age", true)));
        }

        [Fact]
        public void SortByWithEmptyNameReturnsQueryUnsorted()
        {
            var people = People();
            // Assert.Same expects the very same instance back, not an equivalent query.
            Assert.Same(people, people.SortBy("", false));
        }

        [Fact]
        public void SortByRejectsNullSourceAndUnknownProperty()
        {
            Assert.Throws<ArgumentNullException>(() => ((IQueryable<Person>)null).SortBy("Name", false));
            Assert.Throws<ArgumentException>(() => People().SortBy("Height", false));
        }

        [Fact]
        public void GetItemTypeGivesElementType()
        {
            Assert.Equal(typeof(Person), People().GetItemType());
        }

        /// <summary>
        /// Matches keep source order; for "lt" 35 only Ann (25) and Bob (30) pass, and "cn" with
        /// "o" leaves out Olga, whose only o is the capital O, so these cases expect case-sensitive
        /// matching.
        /// </summary>
        [Theory]
        [InlineData("Age", "30", "eq", "Bob")]
        [InlineData("Age", "30", "ne", "Tom,Ann,Olga")]
        [InlineData("Age", "35", "lt", "Ann,Bob")]
        [InlineData("Age", "35", "le", "Ann,Olga,Bob")]
        [InlineData("Age", "35", "gt", "Tom")]
        [InlineData("Age", "35", "ge", "Tom,Olga")]
        [InlineData("Name", "o", "cn", "Tom,Bob")]
        [InlineData("Name", "o", "nc", "Ann,Olga")]
        [InlineData("Name", "O", "bw", "Olga")]
        [InlineData("Name", "O", "bn", "Tom,Ann,Bob")]
        [InlineData("Name", "m", "ew", "Tom")]
        [InlineData("Name", "m", "en", "Ann,Olga,Bob")]
        [InlineData("Home.Name", "Oslo", "eq", "Ann,Olga")]
        [InlineData("Rank", "2", "eq", "Ann")]
        public void FilterByKeepsMatchingItems(string column, string value, string operation, string expected)
        {
            Assert.Equal(expected, Names(People().FilterBy(column, value, operation)));
        }

        [Fact]
        public void FilterByWithEmptyColumnReturnsQueryUntouched()
        {
            var people = People();
            Assert.Same(people, people.FilterBy("", "x", "eq"));
        }

        [Fact]
        public void FilterByRejectsUnknownOperation()
        {
            // The test expects an unrecognised operation code to surface as ArgumentNullException
            // rather than return any query.
            Assert.Throws<ArgumentNullException>(() => People().FilterBy("Name", "Tom", "xx"));
        }
    }
}
