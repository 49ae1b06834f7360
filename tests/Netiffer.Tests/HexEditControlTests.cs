using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UIControl;
using Xunit;

namespace Netiffer.Tests
{
    public class HexEditControlTests
    {
        // Calls the control's handlers as Windows Forms does, at the place of a byte
        class TestHexEdit : HexEditControl
        {
            /// <summary>
            /// Kept so ClickAt can read the row width and address width it was built with.
            /// </summary>
            public readonly HexEdit Style = new HexEdit();

            public TestHexEdit(HexEdit.HeadBit perRow, HexEdit.EncodingType encoding, String data)
            {
                Style.HeadShowBit = perRow;
                Style.DataType = encoding;
                Style.AddressWidth = 80;
                Style.IsReadOnly = false;
                HexEdit(Style);
                Size = new Size(1000, 400);
                AddHexEditData(data);
            }

            // bChar: the character column, else the left nibble in the hex column
            public void ClickAt(Int32 pos, bool bChar = false)
            {
                Int32 perRow = (Int32)Style.HeadShowBit, column = pos % perRow, x;
                using (Graphics g = CreateGraphics())
                {
                    Int32 hex = (Int32)g.MeasureString("00", Font).Width + 1;
                    Int32 chr = (Int32)(g.MeasureString(new String('0', perRow), Font).Width / perRow);
                    // Each hex cell is the width of "00" plus one pixel, and every full group of 8
                    // bytes adds 9 pixels. For example, with 16 per row and column 10, the hex x
                    // is 10*hex + 9 and the character x is 16*hex + 18 + 10*chr.
                    x = bChar ? perRow * hex + perRow / 8 * 9 + column * chr : column * hex + column / 8 * 9;
                }
                // Offsets of 1 and 2 pixels put the point inside the cell. Half a font height puts
                // it in the middle of the row.
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 1 + Style.AddressWidth + x + 2,
                    1 + Style.HeadHeight + pos / perRow * Font.Height + Font.Height / 2, 0));
            }

            public void Press(params Keys[] keys)
            {
                Message msg = new Message();
                foreach (Keys key in keys)
                    ProcessCmdKey(ref msg, key);
            }

            public void Wheel(Int32 delta)
            {
                OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta));
            }

            public void Type(Char c)
            {
                OnKeyPress(new KeyPressEventArgs(c));
            }

            public void Menu(Int32 item)
            {
                // The menu field is private. Renaming m_HexMenu breaks these tests.
                FieldInfo menu = typeof(HexEditControl).GetField("m_HexMenu", BindingFlags.NonPublic | BindingFlags.Instance);
                ((ContextMenu)menu.GetValue(this)).MenuItems[item].PerformClick();
            }
        }

        [Theory]
        [InlineData(HexEdit.HeadBit.Bit16)]
        [InlineData(HexEdit.HeadBit.Bit32)]
        public void ARowHoldsTheBytesOfItsHeadBit(HexEdit.HeadBit perRow)
        {
            TestHexEdit hex = new TestHexEdit(perRow, HexEdit.EncodingType.ANSI, new String('.', 80));
            // Byte perRow + 1 is the second byte of the second row. It lands there only if a row
            // holds exactly perRow bytes.
            hex.ClickAt((Int32)perRow + 1);
            // Hex 41 is 'A'.
            hex.Press(Keys.D4, Keys.D1);
            Assert.Equal((Int32)perRow + 1, hex.HexEditData.IndexOf('A'));
        }

        [Fact]
        public void LongDataScrolls_WithTheBarPlacedWhenTheFormShows()
        {
            // At 16 bytes per row, 1600 bytes make 100 rows, far more than 300 pixels show.
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, HexEdit.EncodingType.ANSI, new String('.', 1600));
            using (Form frm = new Form())
            {
                frm.ClientSize = new Size(700, 300);
                hex.Dock = DockStyle.Fill;
                frm.Controls.Add(hex);
                frm.Show();
                VScrollBar bar = hex.Controls.OfType<VScrollBar>().Single();
                Assert.True(bar.Enabled);
                // The bar must end one pixel inside the control's right edge.
                Assert.Equal(hex.Width - 1, bar.Right);
                // One wheel notch down scrolls one row.
                hex.Wheel(-120);
                Assert.Equal(1, bar.Value);
            }
        }

        // Under Mono a click on the scroll bar leaves the keyboard focus there, so typed characters reach its KeyPress
        [Fact]
        public void CharactersTypedWhileTheScrollBarHasTheFocus_EditTheCharacterColumn()
        {
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, HexEdit.EncodingType.ANSI, "ABC");
            hex.ClickAt(1, true);
            MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            onKeyPress.Invoke(hex.Controls.OfType<VScrollBar>().Single(), new object[] { new KeyPressEventArgs('z') });
            Assert.Equal("AzC", hex.HexEditData);
        }

        [Theory]
        [InlineData(HexEdit.EncodingType.ANSI)]
        [InlineData(HexEdit.EncodingType.Unicode)]
        public void HexDigitsAndCharactersEdit_AndTypingPastTheEndGrowsACharacter(HexEdit.EncodingType encoding)
        {
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, encoding, "AB");
            // Unicode takes two bytes per character, so byte offsets scale by this width.
            Int32 width = (encoding == HexEdit.EncodingType.Unicode) ? 2 : 1;

            hex.ClickAt(0);
            // Hex 61 is 'a'.
            hex.Press(Keys.D6, Keys.D1);
            Assert.Equal("aB", hex.HexEditData);

            // Offset 2*width is just past the last character. Typing hex 43 there appends 'C'.
            hex.ClickAt(2 * width);
            hex.Press(Keys.D4, Keys.D3);
            Assert.Equal("aBC", hex.HexEditData);

            hex.ClickAt(width, true);
            hex.Type('z');
            Assert.Equal("azC", hex.HexEditData);
        }

        // ANSI holds a Chinese character and other characters above 255 as their GB2312 bytes
        [Fact]
        public void AnsiCharactersAbove255_KeepTheirTextWhenAnotherByteIsEdited()
        {
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, HexEdit.EncodingType.ANSI, "中“x”");
            // Each of the first two characters takes two bytes, so 'x' sits at byte 4. Hex 79 is
            // 'y'.
            hex.ClickAt(4);
            hex.Press(Keys.D7, Keys.D9);
            Assert.Equal("中“y”", hex.HexEditData);
        }

        [Fact]
        public void InsertAString_OnlyWhenItsLengthMatches()
        {
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, HexEdit.EncodingType.ANSI, "ABCD");
            hex.ClickAt(2);
            // The length "2" matches "xy", so the text goes in at the clicked byte.
            Answer(() => hex.Menu(0), frm => Insert(frm, "2", "xy"));
            Assert.Equal("ABxyCD", hex.HexEditData);

            // A length of 3 does not match "xy". The second answer closes the message that
            // follows, and the data stays as it was.
            Answer(() => hex.Menu(0), frm => Insert(frm, "3", "xy"), message => message.Close());
            Assert.Equal("ABxyCD", hex.HexEditData);
        }

        [Fact]
        public void ClearTheBlock_ZeroesEveryByte()
        {
            TestHexEdit hex = new TestHexEdit(HexEdit.HeadBit.Bit16, HexEdit.EncodingType.ANSI, "ABC");
            // No block was selected, yet all three bytes become zero.
            hex.Menu(6);
            Assert.Equal(new String('\0', 3), hex.HexEditData);
        }

        static void Insert(Form frm, String length, String text)
        {
            // Boxes are taken in control order: the length first, the text second.
            TextBox[] boxes = frm.Controls.OfType<TextBox>().ToArray();
            boxes[0].Text = length;
            boxes[1].Text = text;
            frm.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }

        // Runs the action, answering each modal form it opens with the next answer
        static void Answer(Action action, params Action<Form>[] answers)
        {
            List<Form> answered = new List<Form>();
            // This Windows Forms timer ticks on the UI thread inside the modal loop the action
            // starts. It can therefore reach dialogs while action() is still blocked.
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    // Remembering answered forms keeps a dialog that is still closing from being
                    // answered twice.
                    Form frm = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !answered.Contains(f));
                    // Forms beyond the given answers are left open.
                    if (frm != null && answered.Count < answers.Length)
                    {
                        answered.Add(frm);
                        answers[answered.Count - 1](frm);
                    }
                };
                timer.Start();
                action();
            }
            // Fails when a dialog never opened, so an unused answer is not silently skipped.
            Assert.Equal(answers.Length, answered.Count);
        }
    }
}
