/*
 * Cuts a texture into a grid of sprites and caches the list per texture, so the first call's rows,
 * columns and image count decide what later callers get.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteSheetFactory : MonoBehaviour {
	Dictionary<Texture2D, List<Sprite>> rasteredSheets = new Dictionary<Texture2D, List<Sprite>>(); 
	public List<Sprite> GetSprites(Texture2D source , int rows, int columns, int images){
		if(!rasteredSheets.ContainsKey(source)){
			CreateSpriteList(source,rows,columns,images);
		}
		return rasteredSheets[source];
	}

	void CreateSpriteList(Texture2D source, int rows, int columns, int images)
	{
		float cellWidth = source.width / columns;
		float cellHeight = source.height / rows;
		List<Sprite> rasteredSprites = new List<Sprite>();
		for(int i = 0 ; i < images ; i++){
			int x = i % columns;
			int y  = i / columns;
			// Cells fill a row of columns before moving to the next; with a 512x256 texture, 4
			// columns and 2 rows, image 5 is the 128x128 cell at (128, 128).
			Sprite highlight = 	Sprite.Create(source, new Rect((int) (x * cellWidth) , (int)(y*cellHeight), (int) cellWidth, (int) cellHeight) , new Vector2(0.5f,0.5f), 100);
			rasteredSprites.Add(highlight);
		}
		rasteredSheets.Add(source,rasteredSprites);
	}
}
