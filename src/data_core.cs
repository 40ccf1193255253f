/*
 * Reads and writes all saved progress through the PreviewLabs PlayerPrefs store. Each kind of item
 * gets its own key built from a prefix and an index or title, such as "multi_1_2", "symb_5" or
 * "spec_2". Some items count as unlocked without any saved key: multiplier index 0, all of slot 3,
 * symbols 0 to 3 and special 0. Setters only change the store, and save_game must call Flush to
 * write it out. load_save_data gives 1000 starting currency on the first run only.
 */
using System.Collections.Generic;
using PreviewLabs;
using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class data_core : MonoBehaviour
{
	private string save_key = "game_save";

	private string restore_completed_once_key = "restore_completed_once";

	private string currency_key = "lomaw";

	private string lifetime_currency_key = "lifetime_lomaw";

	private string saved_once_key = "saved_once";

	private string saved_symbol_set_key = "symbol_set";

	public void load_save_data()
	{
		// saved_once_key marks that the first-run setup has happened, so the starting grant is
		// never given twice.
		if (!PlayerPrefs.GetBool(this.saved_once_key))
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("first load, setting up...");
			}
			// The starting 1000 is stored before the flag is set.
			this.save_currency(1000f);
			PlayerPrefs.SetBool(this.saved_once_key, true);
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("currency = " + this.get_saved_currency());
		}
	}

	public void save_game()
	{
		// Setters in this class only change the store; nothing is written out until this Flush.
		PlayerPrefs.Flush();
		Debug.Log("game saved");
	}

	public void clear_data()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Flush();
		Debug.Log("cleared");
	}

	public int get_saved_currency()
	{
		return PlayerPrefs.GetInt(this.currency_key);
	}

	public int get_saved_lifetime_currency()
	{
		return PlayerPrefs.GetInt(this.lifetime_currency_key);
	}

	public void save_currency(float c)
	{
		// The cast truncates toward zero, so 12.9 is saved as 12 and -0.5 as 0.
		PlayerPrefs.SetInt(this.currency_key, (int)c);
	}

	public void save_lifetime_currency(float c)
	{
		PlayerPrefs.SetInt(this.lifetime_currency_key, (int)c);
	}

	public bool is_multiplier_unlocked(int slot, int multiplier)
	{
		// Index 0 and slot 3 need no purchase, so they report true without reading a key.
		if (multiplier == 0 || slot == 3)
		{
			return true;
		}
		string key = this.create_multiplier_key(slot, multiplier);
		return PlayerPrefs.GetBool(key);
	}

	public void set_multiplier_unlocked(int slot, int multiplier)
	{
		string key = this.create_multiplier_key(slot, multiplier);
		PlayerPrefs.SetBool(key, true);
	}

	public string create_multiplier_key(int slot, int multiplier)
	{
		// For slot 1 and multiplier 2 this builds "multi_1_2".
		return "multi_" + slot.ToString() + "_" + multiplier.ToString();
	}

	public void set_set_multiplier(int slot, int multiplier_index)
	{
		string key = this.create_set_multiplier_key(slot);
		PlayerPrefs.SetInt(key, multiplier_index);
	}

	public int get_set_multiplier(int slot)
	{
		string key = this.create_set_multiplier_key(slot);
		return PlayerPrefs.GetInt(key);
	}

	public string create_set_multiplier_key(int slot)
	{
		return "set_multiplier_" + slot;
	}

	public bool get_symbol_unlocked(int symbol)
	{
		// Symbols 0 to 3 are always available; any other index, negative ones included, is read
		// from the store.
		if (symbol >= 0 && symbol < 4)
		{
			return true;
		}
		string key = this.create_symbol_key(symbol);
		return PlayerPrefs.GetBool(key);
	}

	public void set_symbol_unlocked(int symbol)
	{
		string key = this.create_symbol_key(symbol);
		PlayerPrefs.SetBool(key, true);
	}

	public string create_symbol_key(int symbol)
	{
		return "symb_" + symbol;
	}

	public bool get_special_unlocked(int special)
	{
		// Special 0 is the default and is always unlocked.
		if (special == 0)
		{
			return true;
		}
		string key = this.create_special_key(special);
		return PlayerPrefs.GetBool(key);
	}

	public void set_special_unlocked(int special)
	{
		string key = this.create_special_key(special);
		PlayerPrefs.SetBool(key, true);
	}

	public string create_special_key(int special)
	{
		return "spec_" + special;
	}

	public string create_is_unlockable_unlocked_key(unlockables u)
	{
		// The key depends on the unlockable's title, so renaming a title loses its saved state.
		return "unlocked_" + unlock_definition.get_unlockable_title(u);
	}

	public bool is_unlockable_unlocked(unlockables u)
	{
		string key = this.create_is_unlockable_unlocked_key(u);
		return PlayerPrefs.GetBool(key);
	}

	public void set_unlockable_unlocked(unlockables u)
	{
		string key = this.create_is_unlockable_unlocked_key(u);
		PlayerPrefs.SetBool(key, true);
	}

	public bool is_restore_transactions_completed_once()
	{
		return PlayerPrefs.GetBool(this.restore_completed_once_key);
	}

	public void set_restore_transactions_completed_once()
	{
		PlayerPrefs.SetBool(this.restore_completed_once_key, true);
	}

	public int count_unlocks()
	{
		unlockables[] unlockables_list = game_info.get_unlockables_list();
		int count = 0;
		// The loop starts at 1, so the first entry of the unlockables list is never counted.
		for (int i = 1; i < unlockables_list.Length; i++)
		{
			unlockables unlockable = unlockables_list[i];
			if (this.is_unlockable_unlocked(unlockable))
			{
				count++;
			}
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("current unlock count " + count);
		}
		return count;
	}

	public float percentage_of_multiplier_symbols_unlocked()
	{
		int symbols_unlocked = 0;
		int multipliers_unlocked = 0;
		int symbol_count = level_script.get_symbol_unlock_script().Length;
		int slot1_multiplier_count = level_script.get_multiplier_script(1).Length;
		int slot2_multiplier_count = level_script.get_multiplier_script(2).Length;
		for (int i = 0; i < symbol_count; i++)
		{
			int symbol = level_script.get_symbol_unlock_script()[i];
			if (this.get_symbol_unlocked(symbol))
			{
				symbols_unlocked++;
			}
		}
		for (int j = 0; j < slot1_multiplier_count; j++)
		{
			if (this.is_multiplier_unlocked(1, j))
			{
				multipliers_unlocked++;
			}
		}
		for (int k = 0; k < slot2_multiplier_count; k++)
		{
			if (this.is_multiplier_unlocked(2, k))
			{
				multipliers_unlocked++;
			}
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("symbols unlocked: " + symbols_unlocked + " of " + symbol_count);
		}
		if (Debug.isDebugBuild)
		{
			Debug.Log("multipliers unlocked: " + multipliers_unlocked + " of " + (slot1_multiplier_count + slot2_multiplier_count));
		}
		// Sums the unlocked symbols and both slots' multipliers, then divides by the total. For
		// example, 3 of 6 symbols plus 2 of 4 multipliers gives 5/10 = 0.5. The multiplier loops
		// include index 0, which always counts as unlocked. If all three scripts are empty, this
		// is 0f/0 and gives NaN.
		float percentage = (float)(symbols_unlocked + multipliers_unlocked) / (symbol_count + slot1_multiplier_count + slot2_multiplier_count);
		if (Debug.isDebugBuild)
		{
			Debug.Log("percentage: " + percentage);
		}
		return percentage;
	}

	public int[] get_unlocked_symbols()
	{
		int symbol_collection_size = level_script.get_symbol_collection_size();
		List<int> list = new List<int>();
		for (int i = 0; i < symbol_collection_size; i++)
		{
			// Owning global_multiplier_unlock makes every symbol in the collection available,
			// whatever its own key holds.
			if (this.get_symbol_unlocked(i) || this.is_unlockable_unlocked(unlockables.global_multiplier_unlock))
			{
				list.Add(i);
			}
		}
		return list.ToArray();
	}

	public void save_symbol_set(int s)
	{
		// Stores the index of the chosen symbol set under a single fixed key.
		PlayerPrefs.SetInt(this.saved_symbol_set_key, s);
	}

	public int get_saved_symbol_set()
	{
		return PlayerPrefs.GetInt(this.saved_symbol_set_key);
	}
}
