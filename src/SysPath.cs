/// <summary>
/// Returns path, an underscore, and MTest.C of path joined with TestParam.G of path's last
/// character. That character must be a digit, or Int16.Parse throws.
/// </summary>
public static class SysPath {
	public static string G(string path) {
		return path + "_" + MTest.C(path + TestParam.G(System.Int16.Parse(path.Substring(path.Length - 1, 1).ToString())));
	}		
}
