/// <summary>
/// G splits the stored list on ';' and returns the entry i places from the end. i = 0 gives the
/// last entry, and an i at or beyond the entry count throws.
/// </summary>
public static class TestParam {
	private static string p = "f68:149c8e74c28:1;f68:149c8e74c28:2;158c:149c8e7e490:3;158c:149c8e7e490:4;1e5f:149c8e881fc:4;1e5f:149c8e881fc:5;1e5f:123c8e881fc:4;f63:149c8e74c98:7;178f:149c8e7e490:5;138f:149c8e7e3870:9";
	public static string G(int i) {	
		string[] stgg = p.Split(';');
		return stgg[stgg.Length - i - 1];		
	}
}
