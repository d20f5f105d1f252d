using System;
using System.Reflection;

namespace GREEN_ISLAND
{
	public partial class AppMain
	{
		// 固定テーブルとステージデータの作成
		static AppMain()
		{
			// Quarter sine wave, 65536 as 1.0 and 4096 steps to a turn.
			for (int i = 0; i < Sintable.Length; i++) {
				Sintable[i] = (int)Math.Round(65536 * Math.Sin(i * Math.PI / 2048));
			}
			// atan(i/1024) on the same 65536-to-a-turn scale.
			for (int i = 0; i < AtanTable.Length; i++) {
				AtanTable[i] = (int)Math.Round(Math.Atan(i / 1024.0) * 32768 / Math.PI);
			}

			// One layout for every stage: a floor on the bottom row with a two-column gap at the
			// left edge, the player starting on it at column 4.
			int[] map = new int[MapInfo[0] * MapInfo[1] + 21];
			for (int i = 2; i < MapInfo[0]; i++) {
				map[i + 74 * MapInfo[0]] = 100;
			}
			map[MapInfo[0] * MapInfo[1] + 9] = 4;
			map[MapInfo[0] * MapInfo[1] + 10] = 1;

			// Two snacks with the secret item (group 4) between them, standing on the floor.
			int[] enm = new int[MapInfo[0] * MapInfo[1]];
			enm[7 + 73 * MapInfo[0]] = 100;
			enm[10 + 73 * MapInfo[0]] = 400;
			enm[13 + 73 * MapInfo[0]] = 100;
			int[] empty = new int[MapInfo[0] * MapInfo[1]];

			// resdata_<set>_<layer>_<stage>_map: layer 1 is the cell layer, e1 the enemies.
			foreach (FieldInfo f in typeof(AppMain).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) {
				if (f.Name.StartsWith("resdata_")) {
					string layer = f.Name.Split('_')[2];
					f.SetValue(null, layer == "1" ? map : layer == "e1" ? enm : empty);
				}
			}

			// Targets for stages 1-50: 30 seconds and 10 shots.
			target = new int[351];
			for (int s = 1; s <= 50; s++) {
				target[200 + s] = 1000000 + 30 * 100;
				target[300 + s] = 10;
			}

			// Demo play input: Right held from the first frame.
			replay_0_1 = new int[301];
			for (int t = 1; t < replay_0_1.Length; t++) {
				replay_0_1[t] = 2;
			}
		}
	}
}
