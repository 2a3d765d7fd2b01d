/*
 * Signatures for loading an asset by type and for looking up a path.
 */
using UnityEngine;

public delegate Object LoadAssetDelegate( string path, System.Type type );
public delegate string PathFromGUIDDelegate(string path);
