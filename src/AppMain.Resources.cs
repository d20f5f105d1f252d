/*
 * Builds a name-to-array lookup over the resdata_ fields and the replay_0_1 and target fields,
 * then lets callers copy a stored array into their own buffer by name. ResDataSet fills the shared
 * static ResData table with 206 string keys, each pointing at one field. ResDataGet reads from
 * that same table, so a name can be found only once it has been added there. ResDataGet returns a
 * status code rather than the array itself: -1 when the name is absent, 0 after copying into a
 * destination array the caller supplies and must size for the stored data.
 */
using Sce.PlayStation.Core;

namespace GREEN_ISLAND
{
	public partial class AppMain
	{
		/// <summary>
		/// Every entry goes in through Add, so each key may be added only once. Calling this a
		/// second time on the same table would repeat all 206 keys, which a standard Dictionary or
		/// Hashtable rejects with an ArgumentException.
		/// </summary>
		protected static  void ResDataSet()
		{
			///***資料の登録***
			
			ResData.Add("0_1_1_map", resdata_0_1_1_map);
			ResData.Add("0_2_1_map", resdata_0_2_1_map);
			ResData.Add("0_e1_1_map", resdata_0_e1_1_map);
			ResData.Add("0_i1_1_map", resdata_0_i1_1_map);
			// Within each group the entries are written in text order, so "1_1_10_map" comes
			// before "1_1_2_map". That order only decides the sequence of Add calls and has no
			// effect on lookups by key. Each 1_1_ key numbered 1 through 50 appears once.
			ResData.Add("1_1_1_map", resdata_1_1_1_map);
			ResData.Add("1_1_10_map", resdata_1_1_10_map);
			ResData.Add("1_1_11_map", resdata_1_1_11_map);
			ResData.Add("1_1_12_map", resdata_1_1_12_map);
			ResData.Add("1_1_13_map", resdata_1_1_13_map);
			ResData.Add("1_1_14_map", resdata_1_1_14_map);
			ResData.Add("1_1_15_map", resdata_1_1_15_map);
			ResData.Add("1_1_16_map", resdata_1_1_16_map);
			ResData.Add("1_1_17_map", resdata_1_1_17_map);
			ResData.Add("1_1_18_map", resdata_1_1_18_map);
			ResData.Add("1_1_19_map", resdata_1_1_19_map);
			ResData.Add("1_1_2_map", resdata_1_1_2_map);
			ResData.Add("1_1_20_map", resdata_1_1_20_map);
			ResData.Add("1_1_21_map", resdata_1_1_21_map);
			ResData.Add("1_1_22_map", resdata_1_1_22_map);
			ResData.Add("1_1_23_map", resdata_1_1_23_map);
			ResData.Add("1_1_24_map", resdata_1_1_24_map);
			ResData.Add("1_1_25_map", resdata_1_1_25_map);
			ResData.Add("1_1_26_map", resdata_1_1_26_map);
			ResData.Add("1_1_27_map", resdata_1_1_27_map);
			ResData.Add("1_1_28_map", resdata_1_1_28_map);
			ResData.Add("1_1_29_map", resdata_1_1_29_map);
			ResData.Add("1_1_3_map", resdata_1_1_3_map);
			ResData.Add("1_1_30_map", resdata_1_1_30_map);
			ResData.Add("1_1_31_map", resdata_1_1_31_map);
			ResData.Add("1_1_32_map", resdata_1_1_32_map);
			ResData.Add("1_1_33_map", resdata_1_1_33_map);
			ResData.Add("1_1_34_map", resdata_1_1_34_map);
			ResData.Add("1_1_35_map", resdata_1_1_35_map);
			ResData.Add("1_1_36_map", resdata_1_1_36_map);
			ResData.Add("1_1_37_map", resdata_1_1_37_map);
			ResData.Add("1_1_38_map", resdata_1_1_38_map);
			ResData.Add("1_1_39_map", resdata_1_1_39_map);
			ResData.Add("1_1_4_map", resdata_1_1_4_map);
			ResData.Add("1_1_40_map", resdata_1_1_40_map);
			ResData.Add("1_1_41_map", resdata_1_1_41_map);
			ResData.Add("1_1_42_map", resdata_1_1_42_map);
			ResData.Add("1_1_43_map", resdata_1_1_43_map);
			ResData.Add("1_1_44_map", resdata_1_1_44_map);
			ResData.Add("1_1_45_map", resdata_1_1_45_map);
			ResData.Add("1_1_46_map", resdata_1_1_46_map);
			ResData.Add("1_1_47_map", resdata_1_1_47_map);
			ResData.Add("1_1_48_map", resdata_1_1_48_map);
			ResData.Add("1_1_49_map", resdata_1_1_49_map);
			ResData.Add("1_1_5_map", resdata_1_1_5_map);
			ResData.Add("1_1_50_map", resdata_1_1_50_map);
			ResData.Add("1_1_6_map", resdata_1_1_6_map);
			ResData.Add("1_1_7_map", resdata_1_1_7_map);
			ResData.Add("1_1_8_map", resdata_1_1_8_map);
			ResData.Add("1_1_9_map", resdata_1_1_9_map);
			// The 1_2_ group repeats the same 1 to 50 numbering, giving another 50 keys.
			ResData.Add("1_2_1_map", resdata_1_2_1_map);
			ResData.Add("1_2_10_map", resdata_1_2_10_map);
			ResData.Add("1_2_11_map", resdata_1_2_11_map);
			ResData.Add("1_2_12_map", resdata_1_2_12_map);
			ResData.Add("1_2_13_map", resdata_1_2_13_map);
			ResData.Add("1_2_14_map", resdata_1_2_14_map);
			ResData.Add("1_2_15_map", resdata_1_2_15_map);
			ResData.Add("1_2_16_map", resdata_1_2_16_map);
			ResData.Add("1_2_17_map", resdata_1_2_17_map);
			ResData.Add("1_2_18_map", resdata_1_2_18_map);
			ResData.Add("1_2_19_map", resdata_1_2_19_map);
			ResData.Add("1_2_2_map", resdata_1_2_2_map);
			ResData.Add("1_2_20_map", resdata_1_2_20_map);
			ResData.Add("1_2_21_map", resdata_1_2_21_map);
			ResData.Add("1_2_22_map", resdata_1_2_22_map);
			ResData.Add("1_2_23_map", resdata_1_2_23_map);
			ResData.Add("1_2_24_map", resdata_1_2_24_map);
			ResData.Add("1_2_25_map", resdata_1_2_25_map);
			ResData.Add("1_2_26_map", resdata_1_2_26_map);
			ResData.Add("1_2_27_map", resdata_1_2_27_map);
			ResData.Add("1_2_28_map", resdata_1_2_28_map);
			ResData.Add("1_2_29_map", resdata_1_2_29_map);
			ResData.Add("1_2_3_map", resdata_1_2_3_map);
			ResData.Add("1_2_30_map", resdata_1_2_30_map);
			ResData.Add("1_2_31_map", resdata_1_2_31_map);
			ResData.Add("1_2_32_map", resdata_1_2_32_map);
			ResData.Add("1_2_33_map", resdata_1_2_33_map);
			ResData.Add("1_2_34_map", resdata_1_2_34_map);
			ResData.Add("1_2_35_map", resdata_1_2_35_map);
			ResData.Add("1_2_36_map", resdata_1_2_36_map);
			ResData.Add("1_2_37_map", resdata_1_2_37_map);
			ResData.Add("1_2_38_map", resdata_1_2_38_map);
			ResData.Add("1_2_39_map", resdata_1_2_39_map);
			ResData.Add("1_2_4_map", resdata_1_2_4_map);
			ResData.Add("1_2_40_map", resdata_1_2_40_map);
			ResData.Add("1_2_41_map", resdata_1_2_41_map);
			ResData.Add("1_2_42_map", resdata_1_2_42_map);
			ResData.Add("1_2_43_map", resdata_1_2_43_map);
			ResData.Add("1_2_44_map", resdata_1_2_44_map);
			ResData.Add("1_2_45_map", resdata_1_2_45_map);
			ResData.Add("1_2_46_map", resdata_1_2_46_map);
			ResData.Add("1_2_47_map", resdata_1_2_47_map);
			ResData.Add("1_2_48_map", resdata_1_2_48_map);
			ResData.Add("1_2_49_map", resdata_1_2_49_map);
			ResData.Add("1_2_5_map", resdata_1_2_5_map);
			ResData.Add("1_2_50_map", resdata_1_2_50_map);
			ResData.Add("1_2_6_map", resdata_1_2_6_map);
			ResData.Add("1_2_7_map", resdata_1_2_7_map);
			ResData.Add("1_2_8_map", resdata_1_2_8_map);
			ResData.Add("1_2_9_map", resdata_1_2_9_map);
			// The 1_e1_ keys follow the same pattern, 50 entries numbered 1 to 50.
			ResData.Add("1_e1_1_map", resdata_1_e1_1_map);
			ResData.Add("1_e1_10_map", resdata_1_e1_10_map);
			ResData.Add("1_e1_11_map", resdata_1_e1_11_map);
			ResData.Add("1_e1_12_map", resdata_1_e1_12_map);
			ResData.Add("1_e1_13_map", resdata_1_e1_13_map);
			ResData.Add("1_e1_14_map", resdata_1_e1_14_map);
			ResData.Add("1_e1_15_map", resdata_1_e1_15_map);
			ResData.Add("1_e1_16_map", resdata_1_e1_16_map);
			ResData.Add("1_e1_17_map", resdata_1_e1_17_map);
			ResData.Add("1_e1_18_map", resdata_1_e1_18_map);
			ResData.Add("1_e1_19_map", resdata_1_e1_19_map);
			ResData.Add("1_e1_2_map", resdata_1_e1_2_map);
			ResData.Add("1_e1_20_map", resdata_1_e1_20_map);
			ResData.Add("1_e1_21_map", resdata_1_e1_21_map);
			ResData.Add("1_e1_22_map", resdata_1_e1_22_map);
			ResData.Add("1_e1_23_map", resdata_1_e1_23_map);
			ResData.Add("1_e1_24_map", resdata_1_e1_24_map);
			ResData.Add("1_e1_25_map", resdata_1_e1_25_map);
			ResData.Add("1_e1_26_map", resdata_1_e1_26_map);
			ResData.Add("1_e1_27_map", resdata_1_e1_27_map);
			ResData.Add("1_e1_28_map", resdata_1_e1_28_map);
			ResData.Add("1_e1_29_map", resdata_1_e1_29_map);
			ResData.Add("1_e1_3_map", resdata_1_e1_3_map);
			ResData.Add("1_e1_30_map", resdata_1_e1_30_map);
			ResData.Add("1_e1_31_map", resdata_1_e1_31_map);
			ResData.Add("1_e1_32_map", resdata_1_e1_32_map);
			ResData.Add("1_e1_33_map", resdata_1_e1_33_map);
			ResData.Add("1_e1_34_map", resdata_1_e1_34_map);
			ResData.Add("1_e1_35_map", resdata_1_e1_35_map);
			ResData.Add("1_e1_36_map", resdata_1_e1_36_map);
			ResData.Add("1_e1_37_map", resdata_1_e1_37_map);
			ResData.Add("1_e1_38_map", resdata_1_e1_38_map);
			ResData.Add("1_e1_39_map", resdata_1_e1_39_map);
			ResData.Add("1_e1_4_map", resdata_1_e1_4_map);
			ResData.Add("1_e1_40_map", resdata_1_e1_40_map);
			ResData.Add("1_e1_41_map", resdata_1_e1_41_map);
			ResData.Add("1_e1_42_map", resdata_1_e1_42_map);
			ResData.Add("1_e1_43_map", resdata_1_e1_43_map);
			ResData.Add("1_e1_44_map", resdata_1_e1_44_map);
			ResData.Add("1_e1_45_map", resdata_1_e1_45_map);
			ResData.Add("1_e1_46_map", resdata_1_e1_46_map);
			ResData.Add("1_e1_47_map", resdata_1_e1_47_map);
			ResData.Add("1_e1_48_map", resdata_1_e1_48_map);
			ResData.Add("1_e1_49_map", resdata_1_e1_49_map);
			ResData.Add("1_e1_5_map", resdata_1_e1_5_map);
			ResData.Add("1_e1_50_map", resdata_1_e1_50_map);
			ResData.Add("1_e1_6_map", resdata_1_e1_6_map);
			ResData.Add("1_e1_7_map", resdata_1_e1_7_map);
			ResData.Add("1_e1_8_map", resdata_1_e1_8_map);
			ResData.Add("1_e1_9_map", resdata_1_e1_9_map);
			// The last numbered group, with 50 1_i1_ keys numbered 1 to 50.
			ResData.Add("1_i1_1_map", resdata_1_i1_1_map);
			ResData.Add("1_i1_10_map", resdata_1_i1_10_map);
			ResData.Add("1_i1_11_map", resdata_1_i1_11_map);
			ResData.Add("1_i1_12_map", resdata_1_i1_12_map);
			ResData.Add("1_i1_13_map", resdata_1_i1_13_map);
			ResData.Add("1_i1_14_map", resdata_1_i1_14_map);
			ResData.Add("1_i1_15_map", resdata_1_i1_15_map);
			ResData.Add("1_i1_16_map", resdata_1_i1_16_map);
			ResData.Add("1_i1_17_map", resdata_1_i1_17_map);
			ResData.Add("1_i1_18_map", resdata_1_i1_18_map);
			ResData.Add("1_i1_19_map", resdata_1_i1_19_map);
			ResData.Add("1_i1_2_map", resdata_1_i1_2_map);
			ResData.Add("1_i1_20_map", resdata_1_i1_20_map);
			ResData.Add("1_i1_21_map", resdata_1_i1_21_map);
			ResData.Add("1_i1_22_map", resdata_1_i1_22_map);
			ResData.Add("1_i1_23_map", resdata_1_i1_23_map);
			ResData.Add("1_i1_24_map", resdata_1_i1_24_map);
			ResData.Add("1_i1_25_map", resdata_1_i1_25_map);
			ResData.Add("1_i1_26_map", resdata_1_i1_26_map);
			ResData.Add("1_i1_27_map", resdata_1_i1_27_map);
			ResData.Add("1_i1_28_map", resdata_1_i1_28_map);
			ResData.Add("1_i1_29_map", resdata_1_i1_29_map);
			ResData.Add("1_i1_3_map", resdata_1_i1_3_map);
			ResData.Add("1_i1_30_map", resdata_1_i1_30_map);
			ResData.Add("1_i1_31_map", resdata_1_i1_31_map);
			ResData.Add("1_i1_32_map", resdata_1_i1_32_map);
			ResData.Add("1_i1_33_map", resdata_1_i1_33_map);
			ResData.Add("1_i1_34_map", resdata_1_i1_34_map);
			ResData.Add("1_i1_35_map", resdata_1_i1_35_map);
			ResData.Add("1_i1_36_map", resdata_1_i1_36_map);
			ResData.Add("1_i1_37_map", resdata_1_i1_37_map);
			ResData.Add("1_i1_38_map", resdata_1_i1_38_map);
			ResData.Add("1_i1_39_map", resdata_1_i1_39_map);
			ResData.Add("1_i1_4_map", resdata_1_i1_4_map);
			ResData.Add("1_i1_40_map", resdata_1_i1_40_map);
			ResData.Add("1_i1_41_map", resdata_1_i1_41_map);
			ResData.Add("1_i1_42_map", resdata_1_i1_42_map);
			ResData.Add("1_i1_43_map", resdata_1_i1_43_map);
			ResData.Add("1_i1_44_map", resdata_1_i1_44_map);
			ResData.Add("1_i1_45_map", resdata_1_i1_45_map);
			ResData.Add("1_i1_46_map", resdata_1_i1_46_map);
			ResData.Add("1_i1_47_map", resdata_1_i1_47_map);
			ResData.Add("1_i1_48_map", resdata_1_i1_48_map);
			ResData.Add("1_i1_49_map", resdata_1_i1_49_map);
			ResData.Add("1_i1_5_map", resdata_1_i1_5_map);
			ResData.Add("1_i1_50_map", resdata_1_i1_50_map);
			ResData.Add("1_i1_6_map", resdata_1_i1_6_map);
			ResData.Add("1_i1_7_map", resdata_1_i1_7_map);
			ResData.Add("1_i1_8_map", resdata_1_i1_8_map);
			ResData.Add("1_i1_9_map", resdata_1_i1_9_map);

			// This key breaks the naming pattern: "0replay_1" does not match the field name
			// replay_0_1. Callers must ask for the key string exactly as written here, not one
			// derived from the field name.
			ResData.Add("0replay_1", replay_0_1);
			// The key "target" has no _map suffix and is stored under the field's own name.
			ResData.Add("target",target);
		}
		
		/// <summary>
		/// Copies the array stored under fn into the caller's data array, element by element from
		/// index 0. The caller owns data and must pass an array at least as long as the stored one.
		/// Entries of data past the stored length keep their old values.
		/// </summary>
		protected static int ResDataGet(string  fn, int [] data)
		{
			// Starts as the not-found result, so an unknown fn returns -1 and leaves data
			// completely untouched.
			int res = -1;
			
			// Checking the key first means a missing name goes straight to the -1 result and no
			// read or copy is attempted.
			if (ResData.ContainsKey(fn))
			{
				res = 0;  // 0 means success

				// The cast assumes the value under fn is an int array. A value of any other type
				// stored under that key makes this cast throw InvalidCastException rather than
				// return -1.
				int [] d = (int[])(ResData[fn]);
				// The loop is bounded by the stored array's length, not by data's. For a stored
				// array of 3 ints and a data array of 5, indices 0 to 2 are overwritten and 3 and
				// 4 are kept. With a data array of 2, writing index 2 throws
				// IndexOutOfRangeException after data[0] and data[1] have already been changed.
				for (int i=0; i<d.Length; i++){
					data[i] = d[i];
				}
			}
			// Returns 0 only after the whole copy has finished. Any exception during the copy
			// escapes to the caller instead of producing a status.
			return res;
		}
		
	}
}
