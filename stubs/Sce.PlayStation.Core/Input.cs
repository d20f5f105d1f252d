// Stand-in for the console runtime's gamepad (Sce.PlayStation.Core.Input). The pad is standard
// input: each GetData call reads one line, the names of the buttons held during that frame
// separated by spaces ("Right Cross"); an empty line, or the end of input, holds nothing.
using System;

namespace Sce.PlayStation.Core.Input
{
	[Flags]
	public enum GamePadButtons
	{
		Left = 1 << 0,
		Up = 1 << 1,
		Right = 1 << 2,
		Down = 1 << 3,
		Square = 1 << 4,
		Triangle = 1 << 5,
		Circle = 1 << 6,
		Cross = 1 << 7,
		Start = 1 << 8,
		Select = 1 << 9,
		L = 1 << 10,
		R = 1 << 11,
	}

	public struct GamePadData
	{
		public GamePadButtons Buttons;
		public float AnalogLeftX;
		public float AnalogLeftY;
	}

	public static class GamePad
	{
		/// <summary>True when the last read found the end of standard input.</summary>
		public static bool InputEnded { get; private set; }

		public static GamePadData GetData(int index)
		{
			GamePadData data = new GamePadData();
			string line = Console.In.ReadLine();
			InputEnded = line == null;
			if (line == null) return data;
			foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				GamePadButtons button;
				if (!Enum.TryParse(name, out button) || !Enum.IsDefined(button))
					throw new FormatException("unknown button: " + name);
				data.Buttons |= button;
			}
			return data;
		}
	}
}
