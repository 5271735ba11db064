/*
 * Represents a keyboard shortcut as one key plus Control and Shift flags. The values are set only
 * in the constructor. Equality compares by value, so two instances built from the same combination
 * are equal under ==, != and Equals, and they hash alike.
 */
using System.Windows.Input;

namespace TimeChartComponent {
    public class CommandKey {
        //コンストラクタ
        public CommandKey(Key key, bool control, bool shift) {
            InputKey = key;
            IsPressControl = control;
            IsPressShift = shift;
        }
        //プロパティ
        public Key InputKey { get; private set; }
        public bool IsPressControl { get; private set; }
        public bool IsPressShift { get; private set; }

        #region 演算子オーバーロード
        public static bool operator ==(CommandKey command1, CommandKey command2) {
            // Null-conditional access turns a null operand into null members, so two nulls compare
            // equal and a null against a real key compares unequal.
            return (command1?.InputKey == command2?.InputKey && command1?.IsPressControl == command2?.IsPressControl && command1?.IsPressShift == command2?.IsPressShift);
        }
        public static bool operator !=(CommandKey command1, CommandKey command2) {
            // Exact negation of the equality operator above; a null key equals only null.
            return (command1?.InputKey != command2?.InputKey || command1?.IsPressControl != command2?.IsPressControl || command1?.IsPressShift != command2?.IsPressShift);
        }
        #endregion
        public override bool Equals(object o) {
            CommandKey command = o as CommandKey;
            // A null argument or one that is not a CommandKey becomes null here, so each
            // comparison with this instance's non-null members is false.
            return this.InputKey == command?.InputKey && this.IsPressControl == command?.IsPressControl && this.IsPressShift == command?.IsPressShift;
        }
        public override int GetHashCode() {
            // Only the key goes into the hash, so Ctrl+A and A land in the same bucket; this is
            // still valid because equal instances always have equal keys.
            return (int)InputKey;
        }
    }
}
