/*
 * Feeds a Form's protected key and mouse handlers through Helpers.Raise to check what Input
 * reports for that window, then checks the Debugger form's message, task and XML tables.
 */
using System.Data;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using Tron;
using Xunit;

namespace Tests
{
	[Collection("Demo")]
	public class WindowTests
	{
		[Fact]
		public void Input_reads_keys_pressed_on_the_target_and_mouse_movement_since_the_last_read()
		{
			using (Form target = new Form())
			{
				Input keyboard = new Input(target.Handle, InputDeviceType.KEYBOARD);
				Input mouse = new Input(target.Handle, InputDeviceType.MOUSE);

				Helpers.Raise(target, "OnKeyDown", new KeyEventArgs(Keys.W));
				// A held key reads true on every call until its key-up.
				Assert.True(keyboard.GetKeyboardState()[Key.W]);
				Assert.False(keyboard.GetKeyboardState()[Key.S]);
				Assert.True(keyboard.GetKeyboardState()[Key.W]);
				Helpers.Raise(target, "OnKeyUp", new KeyEventArgs(Keys.W));
				Assert.False(keyboard.GetKeyboardState()[Key.W]);
				Helpers.Tap(target, Keys.Escape);
				// A tap between reads is reported by the next read only.
				Assert.True(keyboard.GetKeyboardState()[Key.Escape]);
				Assert.False(keyboard.GetKeyboardState()[Key.Escape]);

				Helpers.Raise(target, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
				// The first read sets the baseline; moving from (10, 10) to (15, 7) reads as (5,
				// −3), and a read with no movement gives 0.
				mouse.GetMouseState();
				Helpers.Raise(target, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 15, 7, 0));
				MouseState moved = mouse.GetMouseState();
				Assert.Equal(5, moved.X);
				Assert.Equal(-3, moved.Y);
				Assert.Equal(0, mouse.GetMouseState().X);
			}
		}

		[Fact]
		public void Debugger_counts_messages_ends_tasks_and_shows_the_selected_XML()
		{
			Debugger debugger = new Debugger();
			debugger.Start("Tests");
			debugger.Message("first");
			debugger.Message("second");
			int loading = debugger.StartTask("loading");
			int playing = debugger.StartTask("playing");
			debugger.EndTask(loading);
			debugger.AddXML("Scene", "<scene id='1'/>");
			debugger.AddXML("Scene", "<scene id='2'/>");

			// Messages are numbered from 1; task rows hold the id from StartTask, the name and
			// "working" until EndTask marks them "Finished".
			Assert.Equal(new object[] { 1, "first" }, Debugger.messageTable.Rows[0].ItemArray);
			Assert.Equal(new object[] { 2, "second" }, Debugger.messageTable.Rows[1].ItemArray);
			Assert.Equal(new object[] { loading, "loading", "Finished" }, Debugger.tasksTable.Rows[0].ItemArray);
			Assert.Equal(new object[] { playing, "playing", "working" }, Debugger.tasksTable.Rows[1].ItemArray);
			ListBox entries = (ListBox)debugger.Controls.Find("lstBoxXMLViewer", true)[0];
			// A second XML entry under a used name is listed with a numeric suffix, and selecting
			// it shows its own text.
			Assert.Equal(new object[] { "Scene", "Scene1" }, new object[] { entries.Items[0], entries.Items[1] });
			entries.SelectedIndex = 1;
			Assert.Equal("<scene id='2'/>", debugger.Controls.Find("txtXMLViewer", true)[0].Text);
			debugger.Dispose();
		}
	}
}
