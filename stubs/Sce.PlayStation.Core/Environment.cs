// Stand-in for the console runtime's system services (Sce.PlayStation.Core.Environment).
// The console closes an app when its input is over; here that is the end of standard input.
using System.Globalization;
using Sce.PlayStation.Core.Input;

namespace Sce.PlayStation.Core.Environment
{
	public enum GamePadButtonMeaning { CircleButtonEnter, CrossButtonEnter }

	public static class SystemEvents
	{
		/// <summary>Closes the app (exit code 0) once the gamepad has read the end of standard input.</summary>
		public static void CheckEvents()
		{
			if (GamePad.InputEnded) System.Environment.Exit(0);
		}
	}

	public static class SystemParameters
	{
		/// <summary>The machine's current culture name, for example ja-JP.</summary>
		public static string Language { get { return CultureInfo.CurrentCulture.Name; } }

		public static GamePadButtonMeaning GamePadButtonMeaning {
			get { return Language == "ja-JP" ? GamePadButtonMeaning.CircleButtonEnter : GamePadButtonMeaning.CrossButtonEnter; }
		}
	}
}
