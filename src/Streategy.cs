/*
 * Resolves a category code and prop Id to one prop in the data held by DataManager.Instance, and
 * lists the props of a category that unlock for free or for coins. Both switches map each code to
 * the same source: most codes name a dedicated list on DataProps, while thirteen codes share
 * Category_ListDic, keyed by the code itself. A code with no case yields null rather than an
 * exception. SelectLumps separately collects ColorRes entries from DataLumps whose Id contains a
 * prop Id.
 */
using System.Linq;

public class Streategy {
	/// <summary>
	/// The code is matched exactly and case-sensitively; for example SelectProp("20", id) searches
	/// UpperList. Single throws InvalidOperationException when no prop, or more than one prop, has
	/// that Id, so the Id must occur exactly once in the chosen list.
	/// </summary>
	public static BaseModel SelectProp(string category, string Id) {
		switch (category) {
			case "00": {
					return DataManager.Instance.DataProps.SkinList.Where(prop => prop.Id == Id).Single();
				}

			case "02": {
					return DataManager.Instance.DataProps.EyeList.Where(prop => prop.Id == Id).Single();
				}

			case "10": {
					return DataManager.Instance.DataProps.BangsList.Where(prop => prop.Id == Id).Single();
				}

			case "11": {
					return DataManager.Instance.DataProps.BackList.Where(prop => prop.Id == Id).Single();
				}

			case "12": {
					return DataManager.Instance.DataProps.OtherList.Where(prop => prop.Id == Id).Single();
				}

			case "20": {
					return DataManager.Instance.DataProps.UpperList.Where(prop => prop.Id == Id).Single();
				}

			case "21": {
					return DataManager.Instance.DataProps.LowerList.Where(prop => prop.Id == Id).Single();
				}

			case "22": {
					return DataManager.Instance.DataProps.PantsList.Where(prop => prop.Id == Id).Single();
				}

			case "23": {
					return DataManager.Instance.DataProps.DressList.Where(prop => prop.Id == Id).Single();
				}

			case "24": {
					return DataManager.Instance.DataProps.OuterList.Where(prop => prop.Id == Id).Single();
				}

			case "01":
			case "03":
			case "04":
			case "05":
			case "06":
			case "25":
			case "26":
			case "30":
			case "31":
			case "32":
			case "33":
			case "34":
			case "35": {
					// The code is used directly as the dictionary key, so a code listed here but
					// absent from Category_ListDic throws KeyNotFoundException instead of
					// returning null.
					return DataManager.Instance.Category_ListDic[category].Where(prop => prop.Id == Id).Single();
				}

			case "45": {
					return DataManager.Instance.DataProps.BackgroundList.Where(prop => prop.Id == Id).Single();
				}

			case "42": {
					return DataManager.Instance.DataProps.FoodList.Where(prop => prop.Id == Id).Single();
				}

			case "41": {
					return DataManager.Instance.DataProps.GoodsList.Where(prop => prop.Id == Id).Single();
				}

			case "43": {
					return DataManager.Instance.DataProps.BoxList.Where(prop => prop.Id == Id).Single();
				}

			case "40": {
					return DataManager.Instance.DataProps.AnimalList.Where(prop => prop.Id == Id).Single();
				}

			case "44": {
					return DataManager.Instance.DataProps.LetterList.Where(prop => prop.Id == Id).Single();
				}
		}

		// Reached only for codes with no case above, so callers must handle null.
		return null;
	}

	/// <summary>
	/// Keeps only props whose UnlockType is Free or Coin, in list order. A known code with no such
	/// props returns an empty array, while an unknown code returns null, so callers can tell the
	/// two apart.
	/// </summary>
	public static BaseModel[] SelectPropArray(string category) {
		switch (category) {
			case "00": {
					return DataManager.Instance.DataProps.SkinList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "02": {
					return DataManager.Instance.DataProps.EyeList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "10": {
					return DataManager.Instance.DataProps.BangsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "11": {
					return DataManager.Instance.DataProps.BackList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "12": {
					return DataManager.Instance.DataProps.OtherList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "20": {
					return DataManager.Instance.DataProps.UpperList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "21": {
					return DataManager.Instance.DataProps.LowerList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "22": {
					return DataManager.Instance.DataProps.PantsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "23": {
					return DataManager.Instance.DataProps.DressList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "24": {
					return DataManager.Instance.DataProps.OuterList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "01":
			case "03":
			case "04":
			case "05":
			case "06":
			case "25":
			case "26":
			case "30":
			case "31":
			case "32":
			case "33":
			case "34":
			case "35": {
					// Same dictionary lookup as in SelectProp, with the same KeyNotFoundException
					// when the key is absent.
					return DataManager.Instance.Category_ListDic[category].Where(p =>p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "45": {
					return DataManager.Instance.DataProps.BackgroundList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "42": {
					return DataManager.Instance.DataProps.FoodList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "41": {
					return DataManager.Instance.DataProps.GoodsList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "43": {
					return DataManager.Instance.DataProps.BoxList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "40": {
					return DataManager.Instance.DataProps.AnimalList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}

			case "44": {
					return DataManager.Instance.DataProps.LetterList.Where(p => p.UnlockType == EUnlockType.Free || p.UnlockType == EUnlockType.Coin).ToArray();
				}
		}

		return null;
	}

	/// <summary>
	/// Matches by substring, not equality: propId "12" would also pick lumps whose Id is "120" or
	/// "512", so the result can hold entries belonging to other props whose Ids embed this one.
	/// </summary>
	public static ColorRes[] SelectLumps(string propId) {
		return DataManager.Instance.DataLumps.LumpList.Where(lump => lump.Id.Contains(propId)).ToArray();
	}
}
