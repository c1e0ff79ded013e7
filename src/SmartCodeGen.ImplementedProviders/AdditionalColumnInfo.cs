/*
 * A plain holder of four column facts, set together by the constructor and each changeable
 * afterwards through its property. Being internal, it is used only inside this assembly.
 */
namespace SmartCodeGen.ImplementedProviders
{
    /// <summary>
    /// Size, precision, scale and nullability of one column, read from INFORMATION_SCHEMA.COLUMNS.
    /// </summary>
    internal class AdditionalColumnInfo
    {
        private int size;
        /// <summary>
        /// A byte fits NUMERIC_PRECISION, which INFORMATION_SCHEMA.COLUMNS types as tinyint.
        /// </summary>
        private byte precision;
        private int scale;
        private bool allowDbNull;

        public AdditionalColumnInfo(int size, byte precision, int scale, bool allowDbNull)
        {
            this.size = size;
            this.precision = precision;
            this.scale = scale;
            this.allowDbNull = allowDbNull;
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public byte Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public int Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        public bool AllowDbNull
        {
            get { return allowDbNull; }
            set { allowDbNull = value; }
        }
    }
}
