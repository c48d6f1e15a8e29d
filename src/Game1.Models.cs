/*
 * Renders the game's 3D content through the XNA 3.x effect API: imported models, a sky dome chosen
 * by the weather conditions, and two terrain meshes. The model and dome drawers share one pattern:
 * copy each bone's absolute transform, then for every BasicEffect on every mesh set lighting, a
 * world matrix built from that bone transform, a view from the given sled's camera and the shared
 * projection, then draw the mesh. The terrain drawers instead fill the custom effect's parameters
 * and draw an indexed triangle list from preset buffers inside Begin/End pairs. GameData holds the
 * saved records.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Sledder
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Places the model at location with no rotation; each mesh is positioned by its bone's
		/// absolute transform and then translated, so the model's own origin lands on location.
		/// </summary>
		void drawModel(Model model, Vector3 location, sled sourceSLED)
		{
			// Absolute transforms fold every parent bone into its children, so a mesh nested under
			// other bones still lands in the right place when looked up by its ParentBone index.
			Matrix[] transforms = new Matrix[model.Bones.Count];
			model.CopyAbsoluteBoneTransformsTo(transforms);

			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (BasicEffect e in mesh.Effects)
				{
					e.EnableDefaultLighting();
					e.AmbientLightColor = ambientLight;
					e.DirectionalLight0.Enabled = true;
					e.DirectionalLight0.Direction = lightPosition;
					e.World = transforms[mesh.ParentBone.Index] *
						Matrix.CreateTranslation(location);
					// The view is rebuilt per effect from the sled passed in, so the same model
					// can be drawn once for each sled's camera.
					e.View = Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp);
					e.Projection = projectionMatrix;
				}
				mesh.Draw();
			}
		}
		/// <summary>
		/// Same as the overload above but with Euler angles; XNA multiplies row vectors left to
		/// right, so each mesh is turned about X, then Y, then Z in model space before the
		/// translation moves it to location. Example: rotation (0, π, 0) turns a model facing +Z to
		/// face −Z at location.
		/// </summary>
		void drawModel(Model model, Vector3 location, Vector3 rotation, sled sourceSLED)
		{
			Matrix[] transforms = new Matrix[model.Bones.Count];
			model.CopyAbsoluteBoneTransformsTo(transforms);

			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (BasicEffect e in mesh.Effects)
				{
					e.EnableDefaultLighting();
					e.AmbientLightColor = ambientLight;
					e.DirectionalLight0.Enabled = true;
					e.DirectionalLight0.Direction = lightPosition;
					e.World = transforms[mesh.ParentBone.Index] *
						Matrix.CreateRotationX(rotation.X) *
						Matrix.CreateRotationY(rotation.Y) *
						Matrix.CreateRotationZ(rotation.Z) *
						Matrix.CreateTranslation(location);
					e.View = Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp);
					e.Projection = projectionMatrix;
				}
				mesh.Draw();
			}
		}

		/// <summary>
		/// When lit is false, EnableDefaultLighting is skipped but the ambient color and light
		/// direction are still written; a BasicEffect belongs to its model and keeps its settings
		/// between draws, so lighting stays as the effect already had it.
		/// </summary>
		void drawModel(Model model, Vector3 location, Vector3 rotation, sled sourceSLED, bool lit)
		{
			Matrix[] transforms = new Matrix[model.Bones.Count];
			model.CopyAbsoluteBoneTransformsTo(transforms);

			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (BasicEffect e in mesh.Effects)
				{
					if (lit)
						e.EnableDefaultLighting();

					e.AmbientLightColor = ambientLight;
					e.DirectionalLight0.Enabled = true;
					e.DirectionalLight0.Direction = lightPosition;
					e.World = transforms[mesh.ParentBone.Index] *
						Matrix.CreateRotationX(rotation.X) *
						Matrix.CreateRotationY(rotation.Y) *
						Matrix.CreateRotationZ(rotation.Z) *
						Matrix.CreateTranslation(location);
					e.View = Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp);
					e.Projection = projectionMatrix;
				}
				mesh.Draw();
			}
		}
		void drawDome(Vector3 location, sled sourceSLED)
		{
			// Nothing is drawn while conditions equal SNOW; any value other than DAY, DUSK or
			// NIGHT falls back to the day dome.
			if (conditions != SNOW)
			{
				Model model;
				if (conditions == DAY)
					model = domeDay;
				else if (conditions == DUSK)
					model = domeDusk;
				else if (conditions == NIGHT)
					model = domeNight;
				else
					model = domeDay;

				// The dome is centred on location but dropped 1000 units, so its centre sits below
				// the given point.
				Vector3 modelPosition = new Vector3(location.X, location.Y - 1000, location.Z);
				Matrix[] transforms = new Matrix[model.Bones.Count];
				model.CopyAbsoluteBoneTransformsTo(transforms);

				foreach (ModelMesh mesh in model.Meshes)
				{
					foreach (BasicEffect e in mesh.Effects)
					{
						e.EnableDefaultLighting();
						// Full white ambient is used here in place of the shared ambientLight.
						e.AmbientLightColor = new Vector3(1f, 1f, 1f);
						e.World = transforms[mesh.ParentBone.Index] *
							Matrix.CreateTranslation(modelPosition);
						e.View = Matrix.CreateLookAt(sourceSLED.cameraPosition, sourceSLED.FOCALPOINT, sourceSLED.cameraUp);
						e.Projection = projectionMatrix;
					}
					mesh.Draw();
				}
			}
		}

		/// <summary>
		/// Draws with a fixed camera at (0, 2, 8) looking at (0, 2, 0) with Y up, independent of
		/// any sled; the model is scaled to 0.8 before rotating and translating, and white fog
		/// ramps from distance 0 to full at 1000.
		/// </summary>
		void drawModel(Model model, Vector3 location, Vector3 rotation)
		{
			Vector3 cameraPosition = new Vector3(0.0f, 2.0f, 8.0f);
			Vector3 focalPoint = new Vector3(0.0f, 2.0f, 0.0f);
			Vector3 cameraDirection = Vector3.UnitY;

			Matrix[] transforms = new Matrix[model.Bones.Count];
			model.CopyAbsoluteBoneTransformsTo(transforms);

			foreach (ModelMesh mesh in model.Meshes)
			{
				foreach (BasicEffect e in mesh.Effects)
				{
					e.EnableDefaultLighting();
					e.FogEnabled = true;
					e.FogColor = Color.White.ToVector3();
					e.FogStart = 0;
					e.FogEnd = 1000;

					e.AmbientLightColor = new Vector3(1f, 1f, 1f);
					e.World = transforms[mesh.ParentBone.Index] *
						Matrix.CreateScale(.8f) *
						Matrix.CreateRotationX(rotation.X) *
						Matrix.CreateRotationY(rotation.Y) *
						Matrix.CreateRotationZ(rotation.Z) *
						Matrix.CreateTranslation(location);
					e.View = Matrix.CreateLookAt(cameraPosition, focalPoint, cameraDirection);
					e.Projection = projectionMatrix;
				}
				mesh.Draw();
			}
		}
		/// <summary>
		/// Draws the current hill with the custom effect's Textured technique; the texture is
		/// picked from hillTexture by HILL.hillnum, and the identity world matrix means the
		/// vertices are already in world space.
		/// </summary>
		void DrawTerrain(Matrix currentViewMatrix)
		{
			effect.CurrentTechnique = effect.Techniques["Textured"];

			effect.Parameters["xTexture"].SetValue(hillTexture[HILL.hillnum]);

			effect.Parameters["xWorld"].SetValue(Matrix.Identity);
			effect.Parameters["xView"].SetValue(currentViewMatrix);
			effect.Parameters["xProjection"].SetValue(projectionMatrix);

			effect.Parameters["xEnableLighting"].SetValue(true);
			effect.Parameters["xAmbient"].SetValue(terrainLight);
			effect.Parameters["xLightDirection"].SetValue(lightPosition);


			// Parameters are all set before Begin so the passes pick them up without
			// CommitChanges; each effect.Begin needs effect.End and each pass.Begin needs
			// pass.End.
			effect.Begin();

			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Begin();
				device.Vertices[0].SetSource(terrainVertexBuffer, 0,
					VertexPositionNormalTexture.SizeInBytes);
				device.Indices = terrainIndexBuffer;

				device.VertexDeclaration = terrainVertexDeclaration;

				// Counts come from buffer sizes: vertices are bytes over the 32-byte
				// VertexPositionNormalTexture stride, and triangles assume 32-bit indices, three
				// per triangle. Example: a 24000-byte index buffer holds 6000 ints, giving 2000
				// triangles.
				int terrainVertexCount = terrainVertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes;
				int terrainTriangleTotal = terrainIndexBuffer.SizeInBytes / sizeof(int) / 3;
				device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
					terrainVertexCount, 0, terrainTriangleTotal);
				pass.End();
			}
			effect.End();
		}

		/// <summary>
		/// Same steps as DrawTerrain but for the surrounding terrain, with its own buffers and
		/// declaration and one fixed texture.
		/// </summary>
		void DrawGreaterTerrain(Matrix currentViewMatrix)
		{
			effect.CurrentTechnique = effect.Techniques["Textured"];

			effect.Parameters["xTexture"].SetValue(greaterHillTexture);

			effect.Parameters["xWorld"].SetValue(Matrix.Identity);
			effect.Parameters["xView"].SetValue(currentViewMatrix);
			effect.Parameters["xProjection"].SetValue(projectionMatrix);

			effect.Parameters["xEnableLighting"].SetValue(true);
			effect.Parameters["xAmbient"].SetValue(terrainLight);
			effect.Parameters["xLightDirection"].SetValue(lightPosition);


			effect.Begin();

			foreach (EffectPass pass in effect.CurrentTechnique.Passes)
			{
				pass.Begin();
				device.Vertices[0].SetSource(terrainGreaterVertexBuffer, 0,
					VertexPositionNormalTexture.SizeInBytes);
				device.Indices = terrainGreaterIndexBuffer;

				device.VertexDeclaration = terrainGreaterVertexDeclaration;

				int terrainGreaterVertexCount = terrainGreaterVertexBuffer.SizeInBytes / VertexPositionNormalTexture.SizeInBytes;
				int terrainGreaterTriangleTotal = terrainGreaterIndexBuffer.SizeInBytes / sizeof(int) / 3;
				device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0,
					terrainGreaterVertexCount, 0, terrainGreaterTriangleTotal);
				pass.End();
			}
			effect.End();
		}
        /// <summary>
        /// The records. The struct is serializable so it can be saved and loaded as a
        /// whole.
        /// </summary>
        [Serializable()]
        public struct GameData
        {

            /// <summary>
            /// L1 to L6 are the six hills' best times, in seconds.
            /// </summary>
            public float L1;
            public float L2;
            public float L3;
            public float L4;
            public float L5;
            public float L6;

            public float bailtime;//the longest bail, in seconds

            public float jumptime;//the longest jump, in seconds

            public float topspeed;//the top speed, per frame; 25 times it is shown as mph
        }
    }

}
