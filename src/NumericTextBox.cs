/*
 * A text box that accepts only digit keys by filtering key presses and turning off IME input,
 * paste shortcuts and the context menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace bugspots.net
{
    public class NumericTextBox : TextBox
    {
        static NumericTextBox()
        {
            // Turning the input method off for this type keeps composed text from going around the
            // key filter below.
            InputMethod.IsInputMethodEnabledProperty.OverrideMetadata(typeof(NumericTextBox), new FrameworkPropertyMetadata(false));
        }

        public NumericTextBox()
        {
            // ペーストとShift+InsertをNotACommandに置き換えて無効化
            InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.V, ModifierKeys.Control));
            InputBindings.Add(new KeyBinding(ApplicationCommands.NotACommand, Key.Insert, ModifierKeys.Shift));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // 0～9（数値・テンキー）とBack、Delete、Tabキー以外はキャンセル
            if ((e.Key < Key.D0 || Key.D9 < e.Key)
                && (e.Key < Key.NumPad0 || Key.NumPad9 < e.Key)
                && e.Key != Key.Back
                && e.Key != Key.Delete
                && e.Key != Key.Tab
                // Shiftキー＋数値または、Shiftキー＋テンキーの数値をキャンセル
                || Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
            {
                // Because && binds tighter than ||, the condition holds for any key while Shift is
                // down, including Shift+Tab and shifted digits; without Shift only digits, keypad
                // digits, Back, Delete and Tab pass unhandled.
                e.Handled = true;
            }

            base.OnKeyDown(e);
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // コンテキストメニューの表示を抑止
            e.Handled = true;
        }
    }
}
