/*
 * Checks pure helpers without building the stage: MainStep's cell and page lookup and its GUI
 * matrix for two screen shapes, MathExt's squared distance from a point to a line, and ColorExt's
 * round trip between HSV and RGB.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void CharaUVWrapsPastOnePage()
	{
		// With 4 columns of 256 pixels, frame 5 is column 1, row 1. Frame 21 is 16 + 5, the same
		// cell on page 1. With 2 columns, frame 10 wraps to 2: column 0, row 1.
		Assert.Equal(new Vector2(256, 256), (Vector2)MainStep.CharaUV(4, 5));
		Assert.Equal(new Vector2(256, 256), (Vector2)MainStep.CharaUV(4, 21));
		Assert.Equal(new Vector2(0, 256), (Vector2)MainStep.CharaUV(2, 2 + 8));
		Assert.Equal(0, MainStep.CharaPage(4, 5));
		Assert.Equal(1, MainStep.CharaPage(4, 21));
	}

	[Fact]
	public void GuiMatrixFitsTheScreen()
	{
		// 640 by 1136 keeps scale 1 and centres the 960-pixel height: (1136 - 960) / 2 = 88.
		Engine.SetScreen(640, 1136);
		Matrix4x4 tall = MainStep.get_guimatrix();
		Assert.Equal(1.0f, tall.m00, 4);
		Assert.Equal(88.0f, tall.m13, 3);
		Assert.Equal(0.0f, tall.m03, 3);

		// 768 / 960 = 0.8, and the scaled width 640 * 0.8 = 512 is centred: (1024 - 512) / 2 =
		// 256.
		Engine.SetScreen(1024, 768);
		Matrix4x4 wide = MainStep.get_guimatrix();
		Assert.Equal(0.8f, wide.m00, 4);
		Assert.Equal(0.8f, wide.m11, 4);
		Assert.Equal(256.0f, wide.m03, 3);
		Assert.Equal(0.0f, wide.m13, 3);
		Engine.SetScreen(640, 960);
	}

	[Fact]
	public void DistanceLineAndPointIsSquared()
	{
		// The point is 3 and 4 off the z axis: 9 + 16 = 25.
		Assert.Equal(25.0f, MathExt.distance_line_and_point(new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(3, 4, 5)), 3);
		// The line is infinite: a point past its end still measures to the line.
		Assert.Equal(4.0f, MathExt.distance_line_and_point(new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(2, 0, 9)), 3);
		// A line whose two points coincide measures 0.
		Assert.Equal(0.0f, MathExt.distance_line_and_point(new Vector3(1, 1, 1), new Vector3(1, 1, 1), new Vector3(5, 5, 5)));
	}

	[Fact]
	public void ColorExtConvertsEachSectorAndUndefinedHues()
	{
		float h, s, v;
		for (int sector = 0; sector < 6; sector++)
		{
			// Hues 30, 90 and on to 330, one in the middle of each 60-degree sector.
			float hue = sector * 60 + 30;
			Color c = ColorExt.ColorFromHSV(hue, 0.5f, 0.8f);
			ColorExt.ColorToHSV(c, out h, out s, out v);
			Assert.Equal(hue, h, 2);
			Assert.Equal(0.5f, s, 4);
			Assert.Equal(0.8f, v, 4);
		}
		Color red = ColorExt.ColorFromHSV(0, 1, 1);
		Assert.Equal(new Color(1, 0, 0, 1).ToString(), red.ToString());

		// Greys and black have no hue, so it comes back as -1.
		ColorExt.ColorToHSV(new Color(0.5f, 0.5f, 0.5f), out h, out s, out v);
		Assert.Equal(-1, h);
		Assert.Equal(0, s);
		ColorExt.ColorToHSV(new Color(0, 0, 0), out h, out s, out v);
		Assert.Equal(-1, h);
		Assert.Equal(0, v);
	}
}
