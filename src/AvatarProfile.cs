/// <summary>
/// Plain data record for one avatar. The constructor sets id, name, url and expoints, and each has
/// a get/set Val property; url is kept as a string and nothing is fetched.
/// </summary>
public class AvatarProfile
{
	private int id;

	private string name;

	private string url;

	private int expoints;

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

	public string urlVal
	{
		get
		{
			return this.url;
		}
		set
		{
			this.url = value;
		}
	}

	public int expointsVal
	{
		get
		{
			return this.expoints;
		}
		set
		{
			this.expoints = value;
		}
	}

	public AvatarProfile(int id, string name, string url, int expoints)
	{
		this.id = id;
		this.name = name;
		this.url = url;
		this.expoints = expoints;
	}
}
