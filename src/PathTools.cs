/*
 * String helpers that join several path segments with the system separator or cut a
 * slash-separated path back to its folder.
 */
using System.Text;

public static class PathTools
{
	public static string Combine(params string[] paths){
	
		if(paths == null || paths.Length == 0){
			return string.Empty;
		}

		if(paths.Length == 1){
			return paths[0];
		}

		if(paths.Length == 2){
			return System.IO.Path.Combine(paths[0], paths[1]);
		}

		string path = string.Empty;
		for(int i=0; i<paths.Length; i++){
			path = System.IO.Path.Combine(path, paths[i]);
		}
		return path;
	}

	public static string ExtractFolder(string path){
		// Only '/' separates; "a/b/c.txt" gives "a/b/" with a trailing slash, and a path without
		// '/' comes back unchanged.
		var split = path.Split('/');
		if(split.Length < 2){
			return split[0];
		}

		var sb = new StringBuilder();
		for(int i=0; i<split.Length-1; i++){
			sb.Append(split[i]).Append("/");
		}

		return sb.ToString();
	}
}
