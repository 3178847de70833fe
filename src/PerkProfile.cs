/// <summary>
/// Data record for one perk. The constructor sets id, name, minrank, price and description but
/// never pricecents, which stays 0 until its setter runs. price and description have getters only,
/// so they keep their constructed values.
/// </summary>
public class PerkProfile
{
	private int id;

	private string name;

	private int minrank;

	private int pricecents;

	private int price;

	private string description;

	public int idVal
	{
		get
		{
			return this.id;
		}
		set
		{
			this.id = value;
		}
	}

	public string nameVal
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}

	public int minrankVal
	{
		get
		{
			return this.minrank;
		}
		set
		{
			this.minrank = value;
		}
	}

	public int pricecentsVal
	{
		get
		{
			return this.pricecents;
		}
		set
		{
			this.pricecents = value;
		}
	}

	public int priceVal
	{
		get
		{
			return this.price;
		}
	}

	public string descriptionVal
	{
		get
		{
			return this.description;
		}
	}

	public PerkProfile(int id, string name, int minrank, int price, string description)
	{
		this.id = id;
		this.name = name;
		this.minrank = minrank;
		this.price = price;
		this.description = description;
	}
}
