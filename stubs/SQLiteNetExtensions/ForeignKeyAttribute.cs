// Stand-in for SQLiteNetExtensions.Attributes.ForeignKeyAttribute: marks a column as the key of a row of
// another table. It is an index attribute of sqlite-net (Name, Order, Unique come from IndexedAttribute), so
// CreateTable indexes the column.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        /// <summary>The table class the column points into.</summary>
        public Type ForeignType { get; }
    }
}
