/*
 * Static helpers that convert between angles and 2D directions, project mouse or touch positions
 * into the world, and evaluate arithmetic strings.
 */
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System;
using UnityEngine;
public static class Maths
{
	public static Vector2 FloatToVector2(float angle){
		// Rotates up about the z axis, so 0 gives (0,1) and 90 gives (-1,0).
		var v = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;
		return v.normalized;
	}

	public static float Vector2ToAngle(Vector2 v){
		var angle = Mathf.Atan2(v.y, v.x);
		// Inverse of FloatToVector2, kept in [0,360); e.g. (-1,0): 180 - 90 = 90.
		return (angle * Mathf.Rad2Deg - 90.0f + 360.0f) % 360.0f;
	}

	public static Vector3 MouseToWorld(int zPlane){
		var v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		v.z = zPlane;
		return v;
	}

	public static Vector3 TouchToWorld(int zPlane){
		if(Input.touchCount > 0){
			var v = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			v.z = zPlane;
			return v;
		}

		return Vector3.zero;
	}

	public static double Evaluate(string expression)
    {
        System.Xml.XPath.XPathDocument xmlDoc = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        System.Xml.XPath.XPathNavigator xmlNav = xmlDoc.CreateNavigator();
        // modify the regex as needed to exclude all you don't need to catch
        string sr = expression;
        // Spacing keeps XPath from reading '-' as part of a name; '/' and '%' become div and mod,
        // so "8/2" evaluates as 8 div 2 = 4.
        sr = new Regex(@"([\+\-\*])").Replace(sr, " ${1} ");
        sr = sr.Replace("/", " div ").Replace("%", " mod ");
        return (double)xmlNav.Evaluate("number(" + sr + ")");
     }
}
