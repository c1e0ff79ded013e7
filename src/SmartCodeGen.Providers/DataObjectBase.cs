/*
 * Base for column-like schema objects. It exposes type, native type, size, precision, scale and
 * nullability as read-only values, and derived constructors set the protected fields directly.
 */
using System;
using System.Data;

namespace SmartCodeGen.Providers {
    [Serializable()]
    public abstract class DataObjectBase : SchemaBase {
        protected bool allowDBNull;
        protected DbType dataType;
        protected string nativeType;
        protected byte precision;
        protected int scale;
        protected int size;

        public DataObjectBase()
            : base() {
            // Starts as empty so NativeType is not null unless a subclass assigns null.
            nativeType = String.Empty;
        }

        public virtual bool AllowDBNull {
            get { return allowDBNull; }
        }

        public virtual DbType DataType {
            get { return dataType; }
        }

        public virtual String NativeType {
            get { return nativeType; }
        }

        public virtual byte Precision {
            get { return precision; }
        }

        public virtual int Scale {
            get { return scale; }
        }

        public virtual int Size {
            get { return size; }
        }
        /// <summary>
        /// Worked out on every read from DataType through SchemaHelper.GetSystemType. For example,
        /// DbType.Int32 gives int, and a type the switch does not list gives object.
        /// </summary>
        public virtual Type SystemType {
            get { return SchemaHelper.GetSystemType(this.DataType); }
        }
    }
}
