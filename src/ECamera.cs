/*
 * Pairs a Unity Camera with a flag marking it as a 2D GUI camera; the constructor stores both
 * values as given.
 */
using System;
using UnityEngine;

/// <summary>
/// This contains a camera and a boolean to know if it's a GUI camera (UI) or not.
/// </summary>
[System.Serializable]
public class ECamera {
	public Camera camera; // Camera.
	public bool guiCamera; // Is this camera a 2D GUI camera ?

	public ECamera( Camera cam, bool gui){
		camera = cam;
		guiCamera = gui;
	}
}
