/*
 * Lets the player erase or paint on a sprite with the mouse. Start copies temptex into a new
 * 351×144 texture and shows it as this object's sprite. While the button is held over a collider
 * tagged "drawgame", LateUpdate maps the mouse into texture pixels using the screen positions of
 * the LD and RU children. It then stamps a round brush that either clears alpha (Draw) or paints
 * white (DrawColor), and uploads the texture. firstPos carries the previous stamp point between
 * frames, with Vector2.zero meaning none.
 */
using UnityEngine;
using System.Collections.Generic;

//这是简易版水管修复
public class DrawTexalpha : MonoBehaviour {
		//可以擦除，染成特定的颜色
		Vector2 ImageLeftDown = Vector2.zero;
		Vector2 ImageRightUp = Vector2.zero;
		/// <summary>
		/// Brush radius in texture pixels; for 20, GetBrushShapePoints returns a disc inside a
		/// 40×40 box.
		/// </summary>
		int brushsize = 20;
		CoordinateTransform coordinate = new CoordinateTransform ();
		Vector2 firstPos = Vector2.zero;
		Color32 color ;
		//密布二维纹理canvas
		Texture2D drawcanvas;

		//绘制图片
		//需要绘制的图片
		public Texture2D temptex;

		int alphaPixelNum = 0; //存储擦除的透明像素的个数
		//所有像素分为了，画布像素点和透明像素两种

		//这里可以是 色块类型 图片类型
		bool isDrawColor = false; //isDrawColor 为true 颜色

		// Use this for initialization
		void Start () {
				Vector2 realsize = new Vector2 (351, 144);
				drawcanvas = new Texture2D ((int) realsize.x, (int) realsize.y); //初始化画布大小

 				// SetPixels32 needs exactly width×height entries, so temptex must be 351×144
 				// pixels and readable for GetPixels32.
 				Color32[] colors = temptex.GetPixels32();
                drawcanvas.SetPixels32(colors);
        	    drawcanvas.Apply();




				ImageLeftDown = Camera.main.WorldToScreenPoint (transform.Find ("LD").transform.position);
				ImageRightUp = Camera.main.WorldToScreenPoint (transform.Find ("RU").transform.position);
				//初始化画布图片
				transform.GetComponent<SpriteRenderer> ().sprite = Sprite.Create (drawcanvas, new Rect (0, 0, drawcanvas.width, drawcanvas.height), new Vector2 (0.5f, 0.5f));
		}
		//区分点击和画图
		void LateUpdate () {
				if (Input.GetMouseButtonDown (0)) {
						// Corner positions are refreshed on each press so the mapping follows
						// camera or object movement.
						ImageLeftDown = Camera.main.WorldToScreenPoint (transform.Find ("LD").transform.position);
						ImageRightUp = Camera.main.WorldToScreenPoint (transform.Find ("RU").transform.position);
						RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
						if (hit.collider != null) {
								if (hit.collider.gameObject.tag == "drawgame") {
										firstPos = coordinate.TransformScreenToPixelPos (Input.mousePosition, ImageLeftDown, ImageRightUp, new Vector2 (drawcanvas.width, drawcanvas.height));
								} else {
										firstPos = Vector2.zero;
								}

						}

				}
				if (Input.GetMouseButton (0)) {
						RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
						if (hit.collider != null) {
								if (hit.collider.gameObject.tag == "drawgame") {
										// The sample point is shifted 25 screen pixels up before
										// mapping; the press position that starts the stroke is
										// not shifted.
										Vector2 secondPos = coordinate.TransformScreenToPixelPos (Input.mousePosition + new Vector3 (0, 25, 0), ImageLeftDown, ImageRightUp, new Vector2 (drawcanvas.width, drawcanvas.height));
										// Interpolates only when the pointer moved more than 5
										// texture pixels and a previous point exists.
										if (Vector2.Distance (firstPos, secondPos) > 5.0f && firstPos != Vector2.zero) {
												//线性补差
												for (int i = 0; i < Vector2.Distance (firstPos, secondPos) / 3; i++) {
														// t is i divided by the current distance and then by
														// 3, and both the bound and t are recomputed as
														// firstPos moves: going from (100,50) toward
														// (130,50), the second pass moves firstPos by a
														// third of a pixel.
														firstPos = Vector2.Lerp (firstPos, secondPos, (float) i / Vector2.Distance (firstPos, secondPos) / 3);
														if (isDrawColor) {
																DrawColor (firstPos, drawcanvas);
														} else {
																Draw (firstPos, drawcanvas);
														}
												}
												// A single Apply after the whole batch of SetPixel
												// calls uploads the changes to the GPU.
												drawcanvas.Apply ();

										} else {
												// Reached for short moves and also when firstPos is
												// still zero; the stamp lands at firstPos, and then
												// firstPos takes secondPos for the next frame.
												if (isDrawColor) {
														DrawColor (firstPos, drawcanvas);
												} else {
														Draw (firstPos, drawcanvas);
												}
												firstPos = secondPos;

												drawcanvas.Apply ();

										}

								}

						}

				}
				if (Input.GetMouseButtonUp (0)) {
						firstPos = Vector2.zero;
				}

		}
		//擦除
		public void Draw (Vector2 brushPos, Texture2D pic) {
				List<Vector2> list = GetBrushShapePoints (brushsize); //获取绘制半径内的像素列表

				for (int i = 0; i < list.Count; i++) {
						// Brush offsets run from 0 to 2×brushsize, so subtracting brushsize
						// centers the disc on brushPos; only alpha is cleared and RGB is kept.
						color = pic.GetPixel ((int) (brushPos.x + list[i].x - brushsize), (int) (brushPos.y + list[i].y - brushsize));
						color.a = 0;
						pic.SetPixel ((int) (brushPos.x + list[i].x - brushsize), (int) (brushPos.y + list[i].y - brushsize), color);
				}
		}

		//绘制颜色块  
		public void DrawColor (Vector2 brushPos, Texture2D pic) {
				List<Vector2> list = GetBrushShapePoints (brushsize); //获取绘制半径内的像素列表

				for (int i = 0; i < list.Count; i++) {
						color = pic.GetPixel ((int) (brushPos.x + list[i].x - brushsize), (int) (brushPos.y + list[i].y - brushsize));
						// Color.white is opaque, so this also restores full alpha over pixels that
						// were erased.
						color = Color.white;
						pic.SetPixel ((int) (brushPos.x + list[i].x - brushsize), (int) (brushPos.y + list[i].y - brushsize), color);
				}

		}
		//获取笔刷形状
		List<Vector2> GetBrushShapePoints (int brushsize) {
				List<Vector2> result = new List<Vector2> ();

				for (int x = 0; x < brushsize * 2; x++) {
						for (int y = 0; y < brushsize * 2; y++) {
								// Keeps points within brushsize of the box center: with 20, (0,20)
								// stays since 400 ≤ 400, while the corner (0,0) is dropped since
								// 800 > 400.
								if ((x - brushsize) * (x - brushsize) + (y - brushsize) * (y - brushsize) <= brushsize * brushsize) {
										result.Add (new Vector2 (x, y));
								}
						}
				}

				return result;
		}

		//设置isDrawColor
		public void SetisDrawColor (bool temp) {
				// Chooses whether LateUpdate calls DrawColor or Draw for the strokes that follow.
				isDrawColor = temp;
		}

}
