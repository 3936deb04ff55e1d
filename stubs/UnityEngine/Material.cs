// Stand-in for the Unity engine: Material, which keeps the shader properties it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each shader property in a dictionary keyed by property name: setters overwrite
	/// entries, getters fall back to a default for a missing name, and the copy constructor gives
	/// the new material dictionaries of its own.
	/// </summary>
	public class Material : Object
	{
		internal Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();
		internal Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		// A copy of the source's name and properties.
		public Material(Material source)
		{
			if (source == null)
				return;
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
			textures = new Dictionary<string, Texture>(source.textures);
			textureOffsets = new Dictionary<string, Vector2>(source.textureOffsets);
		}

		// The "_Color" property.
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		// The "_MainTex" texture offset.
		public Vector2 mainTextureOffset
		{
			get
			{
				Vector2 v;
				return textureOffsets.TryGetValue("_MainTex", out v) ? v : new Vector2(0f, 0f);
			}
			set { SetTextureOffset("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		// A colour never set reads as white.
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetMatrix(string propertyName, Matrix4x4 matrix)
		{
			matrices[propertyName] = matrix;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return textures.TryGetValue(propertyName, out t) ? t : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
			textureOffsets[propertyName] = offset;
		}
	}
}
