public static class AndroidHelper
{
	// Both are answered by Android's package manager through the Java VM; there is none here: no store installed the app, no permission is granted.
	public static string GetPackageInstaller()
	{
		return string.Empty;
	}

	public static bool CheckSelfPermission(string permission)
	{
		return false;
	}
}
