using System;
using System.IO;
using System.Collections;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.AudioVideoPlayback;

namespace Tron
{
	/// <summary>
	/// Global resource tables keyed by name; loading a name twice throws, since Hashtable.Add
	/// rejects duplicate keys, and lookups of unknown names return null.
	/// </summary>
	public class ResMan
	{
		#region Declarations
		public static Hashtable m_Models = new Hashtable();						//Hashtable Key, Model
		public static Hashtable m_Textures = new Hashtable();					//Hashtable Key, Texture
		public static Hashtable m_TextureSequences = new Hashtable();			//Hashtable Key, ArrayList of textures //Name, Path
		public static Hashtable m_Entities = new Hashtable();					//Hashtable Key, Entity2
		public static Hashtable m_Sounds = new Hashtable();
		public static Hashtable m_Music = new Hashtable();
		public static Hashtable m_SpriteSequences = new Hashtable();			//Hashtable Key, ArrayList of sprites
		public static Hashtable m_SkyBoxes = new Hashtable();
		#endregion

		#region PublicMethods

		public ResMan()
		{
		}

		//Loads a texture into memory, Textures that are not loaded have to be loaded
		//The name will be used to set a Key in hashtable so that it can be retrieved
		public static void LoadTexture (string name, string file)
		{
			Texture texture = null;
			// Goes through a GDI+ Bitmap, so only formats it reads load here.
			using ( Bitmap bitmap = new Bitmap ( file ) )
				texture = new Texture( Engine.DeviceD3D, bitmap,
					Usage.None, Pool.Managed );
			m_Textures.Add (name, texture);
		}

		public static void LoadTextureAlpha (string name, string file, Color alphaColor)
		{
			Texture texture = null;
			// Zero sizes and mip count take the size from the file and build a full mip chain;
			// pixels matching alphaColor become fully transparent.
			texture = TextureLoader.FromFile(Engine.DeviceD3D, file, 0, 0, 0, 
				Usage.None, Format.Unknown, Pool.Managed, Filter.None, Filter.None,
				alphaColor.ToArgb() );
			m_Textures.Add (name, texture);
		}

		//Get a texture from the correct key
		public static Texture GetTexture (string name)
		{
			return (Texture)(m_Textures[name]);
		}

		//Loads a number of textures into memory
		public static void LoadTextureSequence (string name, string path)
		{
			// A directory with no matching files still registers an empty list.
			ArrayList textures = new ArrayList();
			Texture texture = null;

			//check if path exists
			if( Directory.Exists(path) )
			{			
				//Get all texture files in directory
				string[]	listOfFiles		= Directory.GetFiles(path);
				// Frames are kept in name order; GetFiles gives no order of its own.
				Array.Sort(listOfFiles, StringComparer.Ordinal);

				//make upper to compare more easily
				string		tmpFile;

				//run through all files, was able to clean up the code by creating an
				//otherfile ex litle + pathfile but stays the same and we can compare these strings
				foreach(string file in listOfFiles)
				{
					// Upper-cased so extensions match in any case.
					tmpFile = file.ToUpper();
					//check if it is a texture file by the extension
					if(Path.GetExtension(tmpFile).EndsWith("BMP")||	//Bitmap Image File
						Path.GetExtension(tmpFile).EndsWith("JPG")||//JPEG Image Files
						Path.GetExtension(tmpFile).EndsWith("TGA")||//Targa Image files
						Path.GetExtension(tmpFile).EndsWith("PNG")||//Portable Network Graphics
						Path.GetExtension(tmpFile).EndsWith("PPM")||//Portable Pixel Maps
						Path.GetExtension(tmpFile).EndsWith("PFM")||//Portable float map
						Path.GetExtension(tmpFile).EndsWith("HDR")||//High Dynamic Range image
						Path.GetExtension(tmpFile).EndsWith("DIB")||//Device Independent Bitmap
						Path.GetExtension(tmpFile).EndsWith("DDS")) //Microsoft DirectDraw compression
					{
						// Black is the colour key, so pure black pixels turn transparent.
						texture = TextureLoader.FromFile(Engine.DeviceD3D, file, 0, 0, 0, 
							Usage.None, Format.Unknown, Pool.Managed, Filter.None, Filter.None,
							Color.Black.ToArgb() );
						textures.Add(texture);
					}
				}

				//Add arraylist to memory so it can be accesed when a sprite shall use it
				m_TextureSequences.Add(name, textures);
			}
			else
				throw new System.Exception("Path for TextureSequence does not exist!");
		}

		//Loads a model into memory, The name will be used to set a key in hashtable
		public static Model LoadModelFromX (string name, string file)
		{
			// Materials and Textures stay null when the file has no materials.
			Model model = new Model();

			ExtendedMaterial[] mtrl;
			//read meshdata and materials from filename given
			model.Mesh = Mesh.FromFile( file, MeshFlags.Managed, Engine.DeviceD3D,
				out mtrl);
			
			// Store the materials and load the textures for the meshes
			if( (mtrl != null) && (mtrl.Length > 0) )
			{
				//initialize textures
				model.Materials	= new Material[mtrl.Length];
				model.Textures	= new Texture[mtrl.Length];

				for( int i=0; i<mtrl.Length; i++ )
				{
					// set material 
					model.Materials[i] = mtrl[i].Material3D;

					// if the material has a filename, load the texture
					if( (mtrl[i].TextureFilename != null) &&
						(mtrl[i].TextureFilename != string.Empty) )
					{
						// load texture
						model.Textures[i] = TextureLoader.FromFile (Engine.DeviceD3D, mtrl[i].TextureFilename);
					}
				}
			}
			//calculate model bounds, the bounds can be used to calculate collision
			model.CalculateBoundingSphere();

			//put model in the loaded models list, to enable retrieval of the model without loading it again
			m_Models.Add (name, model);
			// GetModel returns this same instance, so every user shares its position and world
			// matrix.
			return model;
		}
		
		public static Model GetModel (string name)
		{
			return (Model)(m_Models [name]);
		}

		//Get a number of textures representing a sprite
		public static ArrayList GetTextureSequence (string name)
		{
			return (ArrayList)(m_TextureSequences[name]);
		}

		//the names can later be used to retrieve the music, can only be used on soundfiles non wave
		public static void LoadMusic (string name, string path)
		{
			// false keeps playback from starting on load.
			Music music = new Music(new Audio(path, false));

			m_Music.Add (name, music);
		}
		
		public static Music GetMusic (string name)
		{
			return (Music)(m_Music[name]);
		}
		#endregion
	}
}
