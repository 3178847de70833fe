/// <summary>
/// Immutable entry of a ranked player list: the constructor copies name, scores, rank, avatar,
/// position and poschange, and the Val properties return them. Nothing in the class assigns
/// countrycode or facebookid, so countrycodeVal and facebookidVal always return null. Scores and
/// rank are kept as strings.
/// </summary>
public class TopListItem {
	private string name; //name of player
	private string scores;
	private string rank;
	private string countrycode;
	private string avatar;
	private string facebookid;
	private int poschange;
	private int position;
	
	public string nameVal {
		get {
			return name;
		}	
	}
	public string scoresVal {
		get {
			return scores;
		}	
	}	
	public string rankVal {
		get {
			return rank;
		}	
	}
	public string countrycodeVal {
		get {
			return countrycode;
		}	
	}
	public string avatarVal {
		get {
			return avatar;
		}	
	}	
	public string facebookidVal {
		get {
			return facebookid;
		}	
	}	
	public int poschangeVal {
		get {
			return poschange;
		}	
	}
	public int positionVal {
		get {
			return position;
		}	
	}	
	
	public TopListItem(string name, string scores, string rank, string avatar, int position, int poschange) {
		this.name = name;
		this.scores = scores;
		this.rank = rank;
		this.avatar = avatar;
		this.poschange = poschange;
		this.position = position;
	}
}
