/*
 * Delegate signatures for loading an asset by path and type, and for path lookups.
 */
using UnityEngine;

public delegate Object AssetLoaderDelegate( string path, System.Type type );
public delegate string GUIDFromPathDelegate( string guid );
public delegate string GetAssetPathDelegate( Object asset );
