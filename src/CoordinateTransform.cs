/*
 * Converts positions between screen space and the pixel grid of a texture that is shown inside a
 * screen rectangle, given by its lower-left and upper-right corners, and picks random UI
 * positions. The class holds no state. Each method takes the rectangle and the texture size as
 * arguments. The screen-to-pixel and pixel-to-screen methods undo each other.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
public class CoordinateTransform {
		//参数：运动物体的点    屏幕左下角的点  屏幕右上角的点     (在Screen大小不改变的情况下)屏幕的大小 
		public Vector2 TransformScreenToPixelPos (Vector3 ScreenPoint, Vector3 Screenleftdown, Vector3 Screenrightup, Vector2 ScreenSize) {
				//structure a new vector2 named AfterChange to store the real position of the object(in order to tranform)
				Vector2 AfterChange = Vector2.zero;
				//change the x coordinate to pixel position
				AfterChange.x = (ScreenPoint.x - Screenleftdown.x) / (Screenrightup.x - Screenleftdown.x) * ScreenSize.x;
				// Each axis is normalized into the rectangle and then scaled by the texture size:
				// with x 150, corners at 100 and 300 and width 351, (150-100)/200*351 gives 87.75.
				// A rectangle of zero width or height makes the float division yield infinity or
				// NaN.
				AfterChange.y = (ScreenPoint.y - Screenleftdown.y) / (Screenrightup.y - Screenleftdown.y) * ScreenSize.y;
				return AfterChange;
		}
		//随机生成ui在父节点上的位置
		public Vector2 RandomGenerateUIPos (RectTransform MainCanvas, RectTransform parent) {
				Vector2 MainCanvasSizeDelta = MainCanvas.sizeDelta;
				// The int overload of Random.Range excludes its upper bound, so on a
				// 1000-pixel-wide screen x falls in 300 to 699, inside the middle 40% of the
				// screen.
				int x0 = UnityEngine.Random.Range ((int) ( UnityEngine.Screen.width * 0.3f), (int) ( UnityEngine.Screen.width * 0.7f));
				int y0 = UnityEngine.Random.Range ((int) ( UnityEngine.Screen.height * 0.3f), (int) ( UnityEngine.Screen.height * 0.7f));
				Vector2 screenpos = new Vector2 (x0, y0);
				Vector2 localpos ;
				// Converts the screen point into the parent's local space as seen through
				// Camera.main, which must exist.
				RectTransformUtility.ScreenPointToLocalPointInRectangle (parent, screenpos, Camera.main, out localpos);
				return localpos;
		}
		//pixel position返回真实位置
		public Vector2 TransformPixelToScreenPos (Vector2 PixelPos, Vector3 Screenleftdown, Vector3 Screenrightup, Vector2 ScreenSize) {
				Vector2 AfterChange = Vector2.zero;
				// Undoes the screen-to-pixel mapping: pixel x 87.75 with width 351 and corners at
				// 100 and 300 gives 87.75/351*200+100 = 150.
				AfterChange.x = PixelPos.x / ScreenSize.x * (Screenrightup.x - Screenleftdown.x) + Screenleftdown.x;
				AfterChange.y = PixelPos.y / ScreenSize.y * (Screenrightup.y - Screenleftdown.y) + Screenleftdown.y;
				return AfterChange;
		}
		//world position => pixel position
		public Vector2 TransformWorldToPixelPos (Vector3 worldPoint, Vector2 Screenleftdown, Vector2 Screenrightup, Vector2 ScreenSize) {
				Vector2 AfterChange = Vector2.zero;
				// Projects through Camera.main and drops the depth when assigning to Vector2, so
				// Screenleftdown and Screenrightup must already be screen coordinates.
				Vector2 ScreenPoint = Camera.main.WorldToScreenPoint (worldPoint);
				AfterChange.x = (ScreenPoint.x - Screenleftdown.x) / (Screenrightup.x - Screenleftdown.x) * ScreenSize.x;
				AfterChange.y = (ScreenPoint.y - Screenleftdown.y) / (Screenrightup.y - Screenleftdown.y) * ScreenSize.y;
				return AfterChange;
		}
}
