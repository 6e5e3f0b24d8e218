/*
 * Replaces the rectangular Image mesh with the packed sprite's tight outline geometry. It acts
 * only when the referenced Image holds a sprite packed in a non-rectangle mode, and otherwise
 * leaves the mesh unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TightImage")]
public class TightImage : BaseMeshEffect
{
	[SerializeField] Image spriteHolder;

	public override void ModifyMesh(VertexHelper _helper)
	{
		if(!IsActive() || _helper.currentVertCount == 0 || spriteHolder == null)
		{
			return;
		}
		Sprite sprite = spriteHolder.sprite;        
		if(sprite == null || !sprite.packed || sprite.packingMode == SpritePackingMode.Rectangle)
		{
			return;
		}        
		Color color = spriteHolder.color;
		Vector2[] vertices = sprite.vertices;
		Vector2[] uv = sprite.uv;
		ushort[] triangles = sprite.triangles;
		Rect rect = this.GetComponent<RectTransform>().rect;
		// Fits the rect to the sprite's ratio and centres it. For example, a 200x100 rect with a
		// square sprite becomes 100x100.
		if (spriteHolder.preserveAspect)
		{
			float aspect = sprite.rect.width / sprite.rect.height;
			Rect tempRect = new Rect(rect);
			tempRect.width = rect.height * aspect;
			if (rect.width <= tempRect.width)
			{
				tempRect.width = rect.width;
				tempRect.height = tempRect.width / aspect;
			}
			tempRect.center = rect.center;
			rect = tempRect;
		}

		Vector2 multiplier = new Vector2 (1 / sprite.rect.width, 1 / sprite.rect.height); 

		_helper.Clear();
		for (int i = 0; i < vertices.Length; i++)
		{
			// Unit-space vertices become pixels from the sprite corner, then 0..1 fractions. For
			// example, 50 px across a 100 px sprite gives 0.5.
			var scaled = Vector2.Scale(vertices[i] * sprite.pixelsPerUnit + sprite.pivot, multiplier);
			_helper.AddVert(Rect.NormalizedToPoint(rect, scaled), color, uv[i]);
		}
		for (int i = 0; i < triangles.Length; i += 3)
		{
			_helper.AddTriangle(triangles[i], triangles[i + 1], triangles[i + 2]);
		}
	}
}
