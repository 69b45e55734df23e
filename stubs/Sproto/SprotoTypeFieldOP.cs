// Stands in for the sproto C# runtime: the presence flags of a message's fields.
namespace Sproto {
    /// <summary>
    /// One presence flag per field slot. The generated setters mark a slot present; encode writes
    /// only present slots.
    /// </summary>
    public class SprotoTypeFieldOP {
        private readonly bool[] mFields;

        public SprotoTypeFieldOP(int max_field_count) {
            mFields = new bool[max_field_count < 0 ? 0 : max_field_count];
        }

        public bool has_field(int field_idx) {
            return field_idx >= 0 && field_idx < mFields.Length && mFields[field_idx];
        }

        public void set_field(int field_idx, bool is_has) {
            mFields[field_idx] = is_has;
        }

        public void clear_field() {
            for (int i = 0; i < mFields.Length; i++) {
                mFields[i] = false;
            }
        }
    }
}
