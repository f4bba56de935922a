/*
 * Models one controller point keyed by address and type, with a value that can change. Equality
 * and hashing ignore that value, so a point keeps its identity as a dictionary or set key while
 * its value is read and written.
 */
using CyclicComm.access;

namespace CyclicComm.entities {
    public class PcdSymbol {
        public enum Type {
            F, R
        }

        public PcdSymbol(uint address, Type symType, uint value) {
            Address = address;
            SymType = symType;
            Value = value;
        }

        public PcdSymbol(uint address, Type symType) : this(address, symType, 0) { }

        public uint Address { get; private set; }
        public Type SymType { get; set; }
        public uint Value { get; set; }

        internal AbstractSymbolAccess PcdAccess { get; set; }

        internal char GetTypeChar() {
            // Takes the first letter of the enum name, so R gives 'R'.
            return SymType.ToString()[0];
        }

        protected bool Equals(PcdSymbol other) {
            return Address == other.Address && SymType == other.SymType;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj)) {
                return true;
            }
            // Requires the exact same runtime type, so a derived instance never equals a base one.
            if (obj.GetType() != GetType()) {
                return false;
            }
            return Equals((PcdSymbol) obj);
        }

        public override int GetHashCode() {
            unchecked {
                // Address 2 with R (1) hashes to 2*397 ^ 1 = 795; unchecked lets large addresses
                // wrap instead of overflowing.
                return ((int) Address*397) ^ (int) SymType;
            }
        }
    }
}
