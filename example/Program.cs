/*
 * Builds a small in-memory employee query with a nested City and prints the results of the
 * Between, SortBy, GetItemType and FilterBy extensions, where sorting and filtering name their
 * property, or a dotted path to it, as text.
 */
using System;
using System.Linq;
using SplashDemo.Infrastructure;

namespace SplashDemo.Example
{
    public class City
    {
        public string Name { get; set; }
    }

    public class Employee
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public City City { get; set; }
    }

    public static class Program
    {
        public static void Main()
        {
            // AsQueryable wraps the array so the IQueryable extensions can run on it; two of the
            // three employees share Lisbon, which gives FilterBy something to keep and something
            // to drop.
            var employees = new[]
            {
                new Employee { Name = "Maria", Age = 41, City = new City { Name = "Lisbon" } },
                new Employee { Name = "John", Age = 28, City = new City { Name = "Dublin" } },
                new Employee { Name = "Kim", Age = 35, City = new City { Name = "Lisbon" } },
            }.AsQueryable();

            Console.WriteLine("Between(35, 30, 40): " + 35.Between(30, 40));
            Console.WriteLine("SortBy(\"Age\", descending): " + string.Join(", ", employees.SortBy("Age", true).Select(e => e.Name)));
            Console.WriteLine("GetItemType(): " + employees.GetItemType().Name);
            Console.WriteLine("FilterBy(\"City.Name\", \"Lisbon\", \"eq\"): " + string.Join(", ", employees.FilterBy("City.Name", "Lisbon", "eq").Select(e => e.Name)));
        }
    }
}
