// A stand-in for iTweenPath (iTween's named path component): only the members the game calls.
// A scene object holds the nodes of a path under its name; the game looks paths up by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly List<iTweenPath> s_enabled = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    // The enabled paths by name (lower case), as they are named now.
    public static Dictionary<string, iTweenPath> paths
    {
        get
        {
            Dictionary<string, iTweenPath> _paths = new Dictionary<string, iTweenPath>();
            foreach (iTweenPath _path in s_enabled)
            {
                if (_path != null)
                {
                    _paths[_path.pathName.ToLowerInvariant()] = _path;
                }
            }
            return _paths;
        }
    }

    private void OnEnable()
    {
        s_enabled.Add(this);
    }

    private void OnDisable()
    {
        s_enabled.Remove(this);
    }

    public static Vector3[] GetPath(string a_name)
    {
        iTweenPath _path;
        if (paths.TryGetValue(a_name.ToLowerInvariant(), out _path))
        {
            return _path.nodes.ToArray();
        }
        Debug.Log("iTweenPath: no path named " + a_name);
        return null;
    }

    public static Vector3[] GetPathReversed(string a_name)
    {
        Vector3[] _path = GetPath(a_name);
        if (_path != null)
        {
            System.Array.Reverse(_path);
        }
        return _path;
    }
}
