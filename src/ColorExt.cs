/*
 * Converts colors between RGB and hue/saturation/value, with hue in degrees and the other values
 * in 0–1.
 */
using UnityEngine;



public static class ColorExt
{
	public static Color ColorFromHSV(float h, float s, float v) {
		return ColorFromHSV(h, s, v, 1.0f);
	}
	public static Color ColorFromHSV(float h, float s, float v, float a) {
		if (s == .0f) return new Color(v, v, v, a);
		float hf = h / 60.0f;
		// The hue is split into a 60-degree sector i and a fraction f. For example, h=90 gives
		// hf=1.5, i=1 and f=0.5, so r=n=v*(1-0.5s), g=v and b=m. Any i other than 0–4 takes the
		// default case.
		int i = (int)hf;
		float f = hf - i;
		float m = v * (1.0f - s);
		float n = v * (1.0f - s * f);
		float k = v * (1.0f - s * (1.0f - f));
		Color color = new Color(0, 0, 0, a);
		switch (i) {
		case 0:
			color.r = v;
			color.g = k;
			color.b = m;
			break;
			
		case 1:
			color.r = n;
			color.g = v;
			color.b = m;
			break;
			
		case 2:
			color.r = m;
			color.g = v;
			color.b = k;
			break;
			
		case 3:
			color.r = m;
			color.g = n;
			color.b = v;
			break;
			
		case 4:
			color.r = k;
			color.g = m;
			color.b = v;
			break;
			
		default:
			color.r = v;
			color.g = m;
			color.b = n;
			break;
		}
		
		return color;
	}
	
	public static void ColorToHSV(Color color, out float h, out float s, out float v) {
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = max - min;
		
		v = max;
		if (!Mathf.Approximately(max, 0)){
			s = delta / max;
		} else {
			s= 0;
			// Black input, and grey input below, return h=-1 with s=0 to mark that there is no
			// hue.
			h = -1;
			return;
		}
		
		if(Mathf.Approximately(min, max)) {
			v = max;
			s = 0;
			h = -1;
			return;
		} else if(color.r == max) {
			h = (color.g - color.b) / delta;
		} else if(color.g == max) {
			h = 2 + (color.b - color.r) / delta;
		} else {
			h = 4 + (color.r - color.g) / delta;
		}
		
		// Before this step, h is in sixths of the circle. For example, (1,0.5,0) has r as max and
		// delta=1, so h=0.5, which becomes 30 degrees.
		h *= 60;
		if(h < 0) {
			h += 360;
		}
	}
}
