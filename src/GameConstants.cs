/*
 * Keeps per-species kill counters in PlayerPrefs in two sets: daily counters under keys starting
 * "Daily_" and running game counters under keys starting "Game_". Constructing an instance writes
 * 0 to any counter key that is missing, and GameController.Start does this before the rest of its
 * setup. Each set method adds its argument to the stored value rather than replacing it, and
 * resetDailyPrefs relies on that to zero the daily set only. The last three getters read the cash,
 * gold and level keys that GameController seeds and updates.
 */
using UnityEngine;

public class GameConstants{
	
	
	/// <summary>
	/// Only missing keys are written, so existing progress survives repeated construction; each of
	/// the nine species in both sets starts at 0.
	/// </summary>
	public GameConstants()
	{
		if(!PlayerPrefs.HasKey("Daily_Allosaurus_kills"))
		{
			PlayerPrefs.SetInt("Daily_Allosaurus_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_T_rex_kills"))
		{
			PlayerPrefs.SetInt("Daily_T_rex_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Compsogn_kills"))
		{
			PlayerPrefs.SetInt("Daily_Compsogn_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Triceratops_kills"))
		{
			PlayerPrefs.SetInt("Daily_Triceratops_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Parasaurolophus_kills"))
		{
			PlayerPrefs.SetInt("Daily_Parasaurolophus_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Tirano_kills"))
		{
			PlayerPrefs.SetInt("Daily_Tirano_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Spino_kills"))
		{
			PlayerPrefs.SetInt("Daily_Spino_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Carnot_kills"))
		{
			PlayerPrefs.SetInt("Daily_Carnot_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Daily_Bronto_kills"))
		{
			PlayerPrefs.SetInt("Daily_Bronto_kills",0);
		}


		// The game set mirrors the daily set key for key, and resetDailyPrefs never touches it.
		if(!PlayerPrefs.HasKey("Game_Allosaurus_kills"))
		{
			PlayerPrefs.SetInt("Game_Allosaurus_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_T_rex_kills"))
		{
			PlayerPrefs.SetInt("Game_T_rex_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Compsogn_kills"))
		{
			PlayerPrefs.SetInt("Game_Compsogn_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Triceratops_kills"))
		{
			PlayerPrefs.SetInt("Game_Triceratops_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Parasaurolophus_kills"))
		{
			PlayerPrefs.SetInt("Game_Parasaurolophus_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Tirano_kills"))
		{
			PlayerPrefs.SetInt("Game_Tirano_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Spino_kills"))
		{
			PlayerPrefs.SetInt("Game_Spino_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Carnot_kills"))
		{
			PlayerPrefs.SetInt("Game_Carnot_kills",0);
		}
		
		if(!PlayerPrefs.HasKey("Game_Bronto_kills"))
		{
			PlayerPrefs.SetInt("Game_Bronto_kills",0);
		}




	}



	/// <summary>
	/// Each getter returns the stored count; PlayerPrefs.GetInt yields 0 for an absent key, so a
	/// counter that was never seeded reads as 0.
	/// </summary>
	public static int getDailyAllosaurus()
	{
		return PlayerPrefs.GetInt("Daily_Allosaurus_kills");
	}

	/// <summary>
	/// Each setter is an increment: with 4 stored and inc 3, the new value is 7. A negative inc
	/// lowers the stored count by that amount.
	/// </summary>
	public static void setDailyAllosaurus(int inc)
	{
		PlayerPrefs.SetInt("Daily_Allosaurus_kills", getDailyAllosaurus()+inc);
	}




	public static int getDailyTrex()
	{
		return PlayerPrefs.GetInt("Daily_T_rex_kills");
	}

	public static void setDailyTrex(int inc)
	{
		PlayerPrefs.SetInt("Daily_T_rex_kills", getDailyTrex()+inc);
	}




	public static int getDailyCompsogn()
	{
		return PlayerPrefs.GetInt("Daily_Compsogn_kills");
	}
	
	public static void setDailyCompsogn(int inc)
	{
		PlayerPrefs.SetInt("Daily_Compsogn_kills", getDailyCompsogn()+inc);
	}




	public static int getDailyTriceratops()
	{
		return PlayerPrefs.GetInt("Daily_Triceratops_kills");
	}
	
	public static void setDailyTriceratops(int inc)
	{
		PlayerPrefs.SetInt("Daily_Triceratops_kills", getDailyTriceratops()+inc);
	}



	public static int getDailyParasaurolophus()
	{
		return PlayerPrefs.GetInt("Daily_Parasaurolophus_kills");
	}
	
	public static void setDailyParasaurolophus(int inc)
	{
		PlayerPrefs.SetInt("Daily_Parasaurolophus_kills", getDailyParasaurolophus()+inc);
	}




	public static int getDailyTirano()
	{
		return PlayerPrefs.GetInt("Daily_Tirano_kills");
	}
	
	public static void setDailyTirano(int inc)
	{
		PlayerPrefs.SetInt("Daily_Tirano_kills", getDailyTirano()+inc);
	}



	public static int getDailySpino()
	{
		return PlayerPrefs.GetInt("Daily_Spino_kills");
	}
	
	public static void setDailySpino(int inc)
	{
		PlayerPrefs.SetInt("Daily_Spino_kills", getDailySpino()+inc);
	}



	public static int getDailyCarnot()
	{
		return PlayerPrefs.GetInt("Daily_Carnot_kills");
	}
	
	public static void setDailyCarnot(int inc)
	{
		PlayerPrefs.SetInt("Daily_Carnot_kills", getDailyCarnot()+inc);
	}



	public static int getDailyBronto()
	{
		return PlayerPrefs.GetInt("Daily_Bronto_kills");
	}

	public static void setDailyBronto(int inc)
	{
		PlayerPrefs.SetInt("Daily_Bronto_kills", getDailyBronto()+inc);
	}





	/// <summary>
	/// Zeroes each daily counter by adding its own negative, so a count of 7 becomes 7 + (-7) = 0.
	/// The nine calls are independent, so their order does not matter.
	/// </summary>
	public static void resetDailyPrefs()
	{
		setDailyAllosaurus(getDailyAllosaurus()*-1);
		setDailyTrex(getDailyTrex()*-1);
		setDailyCarnot(getDailyCarnot()*-1);
		setDailySpino(getDailySpino()*-1);
		setDailyTirano(getDailyTirano()*-1);
		setDailyTriceratops(getDailyTriceratops()*-1);
		setDailyBronto(getDailyBronto()*-1);
		setDailyCompsogn(getDailyCompsogn()*-1);
		setDailyParasaurolophus(getDailyParasaurolophus()*-1);
		// Marks the daily task set as not completed again; this is the only write to this key in
		// the class.
		PlayerPrefs.SetString("DailyTaskAll", "NotDone");
	}




	/// <summary>
	/// The game getters and incrementing setters behave exactly like the daily ones, on their own
	/// keys.
	/// </summary>
	public static int getGameAllosaurus()
	{
		return PlayerPrefs.GetInt("Game_Allosaurus_kills");
	}
	
	public static void setGameAllosaurus(int inc)
	{
		PlayerPrefs.SetInt("Game_Allosaurus_kills", getGameAllosaurus()+inc);
	}
	



	public static int getGameTrex()
	{
		return PlayerPrefs.GetInt("Game_T_rex_kills");
	}
	
	public static void setGameTrex(int inc)
	{
		PlayerPrefs.SetInt("Game_T_rex_kills", getGameTrex()+inc);
	}
	



	public static int getGameCompsogn()
	{
		return PlayerPrefs.GetInt("Game_Compsogn_kills");
	}
	
	public static void setGameCompsogn(int inc)
	{
		PlayerPrefs.SetInt("Game_Compsogn_kills", getGameCompsogn()+inc);
	}
	



	public static int getGameTriceratops()
	{
		return PlayerPrefs.GetInt("Game_Triceratops_kills");
	}
	
	public static void setGameTriceratops(int inc)
	{
		PlayerPrefs.SetInt("Game_Triceratops_kills", getGameTriceratops()+inc);
	}
	
	
	
	public static int getGameParasaurolophus()
	{
		return PlayerPrefs.GetInt("Game_Parasaurolophus_kills");
	}
	
	public static void setGameParasaurolophus(int inc)
	{
		PlayerPrefs.SetInt("Game_Parasaurolophus_kills", getGameParasaurolophus()+inc);
	}
	
	
	
	
	public static int getGameTirano()
	{
		return PlayerPrefs.GetInt("Game_Tirano_kills");
	}
	
	public static void setGameTirano(int inc)
	{
		PlayerPrefs.SetInt("Game_Tirano_kills", getGameTirano()+inc);
	}
	
	
	
	public static int getGameSpino()
	{
		return PlayerPrefs.GetInt("Game_Spino_kills");
	}
	
	public static void setGameSpino(int inc)
	{
		PlayerPrefs.SetInt("Game_Spino_kills", getGameSpino()+inc);
	}
	
	
	
	public static int getGameCarnot()
	{
		return PlayerPrefs.GetInt("Game_Carnot_kills");
	}
	
	public static void setGameCarnot(int inc)
	{
		PlayerPrefs.SetInt("Game_Carnot_kills", getGameCarnot()+inc);
	}
	
	
	
	public static int getGameBronto()
	{
		return PlayerPrefs.GetInt("Game_Bronto_kills");
	}
	
	public static void setGameBronto(int inc)
	{
		PlayerPrefs.SetInt("Game_Bronto_kills", getGameBronto()+inc);
	}





	/// <summary>
	/// These read keys that GameController.setDefaultGamePrefs seeds on first run (1500 cash, 100
	/// gold, level 1) and that setHeaderUI updates; they return 0 if read before seeding.
	/// </summary>
	public static int getTotalCash()
	{
		return PlayerPrefs.GetInt("total_cash");
	}
	
	public static int getTotalGold()
	{
		return PlayerPrefs.GetInt("total_gold");
	}
	
	public static int getPlayerLevel()
	{
		return PlayerPrefs.GetInt("curr_lvl");
	}


	
}
