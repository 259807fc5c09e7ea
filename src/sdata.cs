/*
 * Serializable record grouping a prefab, animation name, shadow and two flags.
 */
using System;
using UnityEngine;

[Serializable]
public class sdata
{
	public	bool	camera;
	public	bool	skinmesh;
	public	GameObject	prefab;
	public	string	animation;
    public sceneplay_shadow shadow;
}
