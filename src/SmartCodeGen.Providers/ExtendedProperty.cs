/*
 * Holds one named extended property with its value and DbType, all set once in the constructor and
 * exposed read-only.
 */
using System;
using System.Data;

namespace SmartCodeGen.Providers {
    [Serializable()]
    public class ExtendedProperty {
        private DbType dataType;
        private String name;
        private Object val;

        public ExtendedProperty(String name, Object value, DbType dataType) { 
            this.name = name;
            this.val = value;
            this.dataType = dataType;
        }

        public DbType DataType {
            get { return dataType; }
        }

        public String Name {
            get { return name; }
        }

        public Object Value {
            get { return val; }
        }
    }
}
