/// <summary>
/// Plain data record for one achievement. The constructor sets all eight fields at once, and each
/// field is exposed through a matching get/set property ending in Val, so any value, including id
/// and listorder, can be replaced afterwards. Nothing is validated or derived: state is kept as
/// whatever string the caller supplies, and icon is only stored as a string, with nothing loaded
/// here.
/// </summary>
public class AchievementProfile
{
	private int id;

	private string name;

	private string achdescription;

	private string icon;

	private int points;

	private int listorder;

	private int awardcoins;

	private string state;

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

	public string achdescriptionVal
	{
		get
		{
			return this.achdescription;
		}
		set
		{
			this.achdescription = value;
		}
	}

	public string iconVal
	{
		get
		{
			return this.icon;
		}
		set
		{
			this.icon = value;
		}
	}

	public int pointsVal
	{
		get
		{
			return this.points;
		}
		set
		{
			this.points = value;
		}
	}

	public int listorderVal
	{
		get
		{
			return this.listorder;
		}
		set
		{
			this.listorder = value;
		}
	}

	public int awardcoinsVal
	{
		get
		{
			return this.awardcoins;
		}
		set
		{
			this.awardcoins = value;
		}
	}

	public string stateVal
	{
		get
		{
			return this.state;
		}
		set
		{
			this.state = value;
		}
	}

	public AchievementProfile(int id, string name, string achdescription, string icon, int points, int listorder, int awardcoins, string state)
	{
		this.id = id;
		this.name = name;
		this.achdescription = achdescription;
		this.icon = icon;
		this.points = points;
		this.listorder = listorder;
		this.awardcoins = awardcoins;
		this.state = state;
	}
}
