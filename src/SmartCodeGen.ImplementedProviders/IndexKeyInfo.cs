/*
 * Holds one named constraint with its type text, and reports whether it is a primary key or unique
 * constraint by comparing that text.
 */
using SmartCodeGen.Providers;
using SmartCodeGen.Providers.Base;

namespace SmartCodeGen.ImplementedProviders
{
    internal class IndexKeyInfo : BaseObject
    {
        private string constraintName;
        private string constraintType;

        public IndexKeyInfo(string constraintName, string constraintType)
        {
            this.constraintName = constraintName;
            this.constraintType = constraintType;
        }

        public string ConstraintName
        {
            get { return constraintName; }
            set { constraintName = value; }
        }

        public string ConstraintType
        {
            get { return constraintType; }
            set { constraintType = value; }
        }

        public bool IsPrimaryKey
        {
            get
            {
                // The comparison is exact and case-sensitive, so "primary key", padded text or a
                // null type all give false.
                if (constraintType == "PRIMARY KEY")
                    return true;
                return false;
            }
        }

        public bool IsUnique
        {
            get
            {
                // Only the exact text "UNIQUE" counts, so a primary key reports false here;
                // callers wanting any unique key must check both properties.
                if (constraintType == "UNIQUE")
                    return true;
                return false;
            }
        }
    }
}
