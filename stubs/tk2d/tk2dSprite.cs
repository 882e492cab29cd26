// Stand-in for 2D Toolkit's (tk2d) sprites: blank sprites that keep a sprite id <-> name, colour, scale and
// size (the art is missing). Plain own code, not tk2d's.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	// One name <-> id table for all sprites: any name gets an id the first time it is asked for.
	static readonly List<string> spriteNames = new List<string> { "" };
	static readonly Dictionary<string, int> spriteIds = new Dictionary<string, int> { { "", 0 } };

	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	// Size in pixels at scale 1 (the art is missing, so builders pick it).
	public Vector2 size = new Vector2(100, 100);

	public string CurrentSpriteName {
		get { return spriteId >= 0 && spriteId < spriteNames.Count ? spriteNames[spriteId] : ""; }
	}

	public int GetSpriteIdByName(string name)
	{
		if (name == null) {
			name = "";
		}
		int id;
		if (!spriteIds.TryGetValue(name, out id)) {
			id = spriteNames.Count;
			spriteNames.Add(name);
			spriteIds[name] = id;
		}
		return id;
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
		UpdateBounds();
	}

	// As tk2d's mesh does: the renderer's bounds (renderer.bounds) are the sprite's.
	protected void UpdateBounds()
	{
		renderer.localBounds = GetBounds();
	}

	// Local-space bounds, centred on the sprite.
	public virtual Bounds GetBounds()
	{
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0f));
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : tk2dBaseSprite
{
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSlicedSprite : tk2dBaseSprite
{
	// The sliced sprite's size in pixels (the same value as size).
	public Vector2 dimensions {
		get { return size; }
		set { size = value; UpdateBounds(); }
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dClippedSprite : tk2dBaseSprite
{
	// The visible part, as fractions of the sprite from its bottom-left corner; GetBounds stays the whole sprite.
	public Vector2 clipTopRight = new Vector2(1f, 1f);
}
