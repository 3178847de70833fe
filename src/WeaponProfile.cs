/*
 * Holds a weapon's id, name, minimum rank, price and description. The constructor sets them once,
 * and read-only properties expose them.
 */
using UnityEngine;

public class WeaponProfile {

	private int id;
	private string name;
	private int minrank;
	private int pricecents;
	private string description;
	private int price;



	//Constructor to build a weaponProfile
	public WeaponProfile(int id, string name, int minrank, int price, string description){

		// Values are stored exactly as given, with no range or null checks.
		this.id = id;
		this.name = name;
		this.minrank = minrank;
		this.price = price;
		this.description = description;


	}

	public int idVal{
		get{ 
			return id;
		}
	}

	public string nameVal{
		get{ 
			return name;
		}
	}

	public int minrankVal{
		get{ 
			return minrank;
		}
	}

	public int pricecentsVal{
		get{ 
			return pricecents;
		}
	}
	
	public string descriptionVal{
		get{ 
			return description;
		}
	}

	public int priceVal{
		get{ 
			
			return price;
		}
	}


}
