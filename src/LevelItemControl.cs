/*
 * An edit-mode component holding an apply flag and level-number font data.
 */
using UnityEngine;
[ExecuteInEditMode]
public class LevelItemControl : MonoBehaviour {

	public bool ApplyNow;

	public tk2dFontData levelNumFont;}
