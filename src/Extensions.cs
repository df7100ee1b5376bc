/*
 * Provides extension methods that build LINQ expression trees at runtime so that queries can be
 * sorted and filtered by property names and operator codes given as strings. SortBy and FilterBy
 * each build a lambda over the query's element type and wrap the existing query expression in a
 * Queryable.OrderBy, OrderByDescending or Where call. The provider then creates the new query, so
 * the source query's provider still runs it. Between is a standalone range check.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SplashDemo.Infrastructure
{
    public static class Extensions
    {
        //To use Extension methods class to be static!

        public static bool Between(
                            this IComparable a, IComparable b, IComparable c)
        {
            return a.CompareTo(b) >= 0 && a.CompareTo(c) < 0;
        }
        public static IQueryable<T> SortBy<T>(
            this IQueryable<T> source, string propertyName, bool descending)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // A null or empty name leaves the order unchanged instead of failing.
            if (string.IsNullOrEmpty(propertyName))
                return source;

            // Create an expression tree that represents the expression 'obj.propertyName'
            ParameterExpression pe = Expression.Parameter(source.ElementType, string.Empty);
            // The property is looked up by name on the element type at runtime, so a misspelled
            // name only fails here, when the method is called.
            MemberExpression property = Expression.Property(pe, propertyName);
            LambdaExpression lambda = Expression.Lambda(property, pe);

            string methodName = descending ? "OrderByDescending" : "OrderBy";

            // Queryable.OrderBy takes the element type and the key type as generic arguments.
            // Quote wraps the lambda as an expression tree, so the provider receives it as data
            // rather than compiled code.
            var call = Expression.Call(
                        typeof(Queryable),
                         methodName,
                        new Type[] { source.ElementType, property.Type },
                        source.Expression, Expression.Quote(lambda));

            return source.Provider.CreateQuery<T>(call);
        }
        /// <summary>
        /// Returns the compile-time T, which can differ from the runtime source.ElementType.
        /// </summary>
        public static Type GetItemType<T>(this IQueryable<T> a)
        {
            return typeof(T);
        }

        public static IQueryable<T> FilterBy<T>
        (this IQueryable<T> query, string column, object value, string operation)
        {
            // Without a column, no Where clause is added.
            if (string.IsNullOrEmpty(column)) return query;

            ParameterExpression parameter = Expression.Parameter(query.ElementType, "p");

            MemberExpression me = null;

            // A dotted column walks nested properties. For example, "Address.City" becomes
            // p.Address.City.
            foreach (var member in column.Split('.'))
                me = Expression.Property(me == null ? (Expression)parameter : me, member);

            // The value is converted to the property's non-nullable type and then typed as the
            // property's own type. For example, "5" for an int? property becomes an int 5 constant
            // typed int?, so both sides of the comparison match.
            var constant = Expression.Constant(Convert.ChangeType(value, Nullable.GetUnderlyingType(me.Type) ?? me.Type), me.Type);
            Expression binaryExpression = null;
            LambdaExpression lambda = null;

            // The six two-letter comparison codes build relational operators. The remaining codes
            // call string methods on the member, and the "n" variants wrap the call in Not.
            switch (operation)
            {
                case "eq":
                    binaryExpression = Expression.Equal(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "ne":
                    binaryExpression = Expression.NotEqual(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "lt":
                    binaryExpression = Expression.LessThan(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "le":
                    binaryExpression = Expression.LessThanOrEqual(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;

                case "gt":
                    binaryExpression = Expression.GreaterThan(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "ge":
                    binaryExpression = Expression.GreaterThanOrEqual(me, constant);
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "cn":
                    // Uses value as passed, not the converted constant.
                    binaryExpression = Expression.Call(me, typeof(string).GetMethod("Contains", new Type[] { typeof(string) }), Expression.Constant(value));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;

                case "nc":
                    binaryExpression = Expression.Not(Expression.Call(me, typeof(string).GetMethod("Contains", new Type[] { typeof(string) }), Expression.Constant(value)));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "bw":
                    binaryExpression = Expression.Call(me, typeof(string).GetMethod("StartsWith", new Type[] { typeof(string) }), Expression.Constant(value));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;

                case "bn":
                    binaryExpression = Expression.Not(Expression.Call(me, typeof(string).GetMethod("StartsWith", new Type[] { typeof(string) }), Expression.Constant(value)));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
                case "ew":
                    binaryExpression = Expression.Call(me, typeof(string).GetMethod("EndsWith", new Type[] { typeof(string) }), Expression.Constant(value));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;

                case "en":
                    binaryExpression = Expression.Not(Expression.Call(me, typeof(string).GetMethod("EndsWith", new Type[] { typeof(string) }), Expression.Constant(value)));
                    lambda = Expression.Lambda(binaryExpression, parameter);
                    break;
            }

            // Where is generic only on the element type, and the lambda built above is its
            // predicate.
            var result = Expression.Call(typeof(Queryable), "Where", new Type[] { query.ElementType }, query.Expression, lambda);

            return query.Provider.CreateQuery<T>(result);
        }
    }
}
