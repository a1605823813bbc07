using System;
using System.Linq;
using System.Windows.Forms;

namespace GPOJack.TESTS
{
	internal static class Dialogs
	{
		internal static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		// Runs drive on the next form that opens beside owner, such as a message box or a save
		// dialog, once it is shown.
		internal static void WhenOpened(Form owner, Action<Form> drive)
		{
			var timer = new Timer { Interval = 200 };

			timer.Tick += (sender, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != owner);

				if (dialog == null)
					return;

				timer.Dispose();
				drive(dialog);
			};
			timer.Start();
		}
	}
}
