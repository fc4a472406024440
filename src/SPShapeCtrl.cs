/*
 * Builds the piece tray for the square puzzle and slides it into place. Init splits a rows×cols
 * grid into pieces, then lays them out in wrapped rows, each as a child object holding one
 * coloured, collidable Image per cell. CtrlMove later eases the tray from initPos to tarPos, both
 * of which must be set beforehand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 正方形拼图的拼块盘：把 rows×cols 的格子随机切成 2~4 格的拼块（子物体 "1","2"…，各带 SPShape），
/// 每格一个 Image 和第 10 层的 BoxCollider，格距与棋盘相同（74×66），拼块原点在它的第一格上。
/// initPos/tarPos 给出拼块盘滑入的起点和终点
/// </summary>
public class SPShapeCtrl : MonoBehaviour
{
	[HideInInspector]
	public Vector3 initPos = Vector3.zero;
	[HideInInspector]
	public Vector3 tarPos = Vector3.zero;

	static Vector2 cellSize = new Vector2(73f, 63f);
	static float deltaX = 74f;
	static float deltaY = -66f;

	static Color32[] colors = new Color32[] {
		new Color32(255, 120, 120, 255), new Color32(120, 200, 255, 255), new Color32(255, 210, 90, 255),
		new Color32(140, 220, 120, 255), new Color32(200, 140, 255, 255), new Color32(255, 160, 210, 255),
	};

	public void Init(int rows, int cols)
	{
		//切块：按顺序从每个没用过的格子开始，随机向相邻空格长成 2~4 格
		bool[,] used = new bool[rows, cols];
		List<List<Vector2>> pieces = new List<List<Vector2>>();
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				if (used[i, j])
					continue;
				List<Vector2> piece = new List<Vector2>() { new Vector2(i, j) };
				used[i, j] = true;
				// Random.Range with int bounds excludes the upper one, so the target size is 2, 3
				// or 4.
				int size = Random.Range(2, 5);
				while (piece.Count < size)
				{
					// Free neighbours of every cell in the piece are collected with repeats, so a
					// cell touching several piece cells is more likely to be picked.
					List<Vector2> next = new List<Vector2>();
					foreach (Vector2 c in piece)
					{
						foreach (Vector2 d in new Vector2[] { Vector2.right, Vector2.up, Vector2.left, Vector2.down })
						{
							Vector2 n = c + d;
							if (n.x >= 0 && n.y >= 0 && n.x < rows && n.y < cols && !used[(int)n.x, (int)n.y])
								next.Add(n);
						}
					}
					// With no free neighbour left, the piece stays smaller than its target,
					// possibly a single cell.
					if (next.Count == 0)
						break;
					Vector2 pick = next[Random.Range(0, next.Count)];
					used[(int)pick.x, (int)pick.y] = true;
					piece.Add(pick);
				}
				pieces.Add(piece);
			}
		}

		//拼块在盘里排成几行
		float x = -60f, y = 280f, rowHeight = 0;
		for (int p = 0; p < pieces.Count; p++)
		{
			List<Vector2> piece = pieces[p];
			Vector2 origin = piece[0];
			float minX = 0, maxX = 0, minY = 0, maxY = 0;
			foreach (Vector2 c in piece)
			{
				minX = Mathf.Min(minX, (c.x - origin.x) * deltaX);
				maxX = Mathf.Max(maxX, (c.x - origin.x) * deltaX);
				minY = Mathf.Min(minY, (c.y - origin.y) * deltaY);
				maxY = Mathf.Max(maxY, (c.y - origin.y) * deltaY);
			}
			// For example, cells (0,0), (1,0) and (1,1) give x offsets 0, 74, 74 and y offsets 0,
			// 0, -66, so w = 148 and h = 132.
			float w = maxX - minX + deltaX, h = maxY - minY - deltaY;
			// A piece that would pass 640 starts a new row 20 below the tallest piece of the
			// current one.
			if (x + w > 640f)
			{
				x = -60f;
				y -= rowHeight + 20f;
				rowHeight = 0;
			}
			GameObject go = UguiMaker.newGameObject((p + 1).ToString(), transform);
			// Offsetting by minX and maxY puts the piece's bounding box with its left edge at x
			// and its top edge at y.
			go.transform.localPosition = new Vector3(x - minX, y - maxY, 0);
			for (int k = 0; k < piece.Count; k++)
			{
				Image img = UguiMaker.newImage(k.ToString(), go.transform, "squarepuzzle_sprite", "box", false, LoadResourcesEnum.Ab);
				img.rectTransform.sizeDelta = cellSize;
				img.color = colors[p % colors.Length];
				img.transform.localPosition = new Vector3((piece[k].x - origin.x) * deltaX, (piece[k].y - origin.y) * deltaY, 0);
				img.gameObject.layer = 10;
				BoxCollider bc = img.gameObject.AddComponent<BoxCollider>();
				bc.size = new Vector3(cellSize.x, cellSize.y, 0);
			}
			go.AddComponent<SPShape>();
			x += w + 20f;
			rowHeight = Mathf.Max(rowHeight, h);
		}
	}

	public void CtrlMove(float _step = .08f)
	{
		StartCoroutine(Move(_step));
	}
	IEnumerator Move(float _step)
	{
		WaitForSeconds wf = new WaitForSeconds(0.01f);
		for (float i = 0; i < 1; i += _step)
		{
			// The sine of i·π/2 eases out. With the default step of 0.08, 13 steps at least 0.01 s
			// apart cover i from 0 to 0.96, and the line after the loop snaps to tarPos.
			transform.localPosition = Vector3.Lerp(initPos, tarPos, Mathf.Sin(Mathf.PI / 2 * i));
			yield return wf;
		}
		transform.localPosition = tarPos;
	}
}
