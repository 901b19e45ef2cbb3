/*
 * Shows a logo frame and then registers every texture, texture sequence, model and the music in
 * ResMan under string keys. Other scene code fetches these by the same keys; FogWarp, for example,
 * asks for NEBEL01–06, STAR03, WHITE, SKYBOX, EXPLOSION01, ASTEROID01 and WINGER. File paths are
 * formed by joining the Entry folder strings directly to file names, so those strings must end
 * with their own separator. Run needs Engine.DeviceD3D to exist, and it must finish before any
 * scene's Init looks up these keys.
 */
using Tron;

namespace Archimedes
{
    public class Loader
    {
        /// <summary>
        /// Created and disposed inside each Run call; it is null outside it.
        /// </summary>
        private static Microsoft.DirectX.Direct3D.Sprite m_Logo = null;

        /// <summary>
        /// A key used by a scene but missing here is not registered by this method, so that scene's
        /// lookup for it would find nothing.
        /// </summary>
        private static void LoadResources()
        {
            ResMan.LoadTexture("ASTEROID01", Entry.m_PathGFX + "ASTEROID01.JPG");
            ResMan.LoadTexture("ASTEROID02", Entry.m_PathGFX + "ASTEROID02.JPG");
            ResMan.LoadTexture("CORONA", Entry.m_PathGFX + "CORONA.JPG");
            ResMan.LoadTexture("SONNE01", Entry.m_PathGFX + "SONNE01.JPG");
            ResMan.LoadTexture("SONNE02", Entry.m_PathGFX + "SONNE02.JPG");
            ResMan.LoadTexture("NEBEL01", Entry.m_PathGFX + "NEBEL01.JPG");
            ResMan.LoadTexture("NEBEL02", Entry.m_PathGFX + "NEBEL02.JPG");
            ResMan.LoadTexture("NEBEL03", Entry.m_PathGFX + "NEBEL03.JPG");
            ResMan.LoadTexture("NEBEL04", Entry.m_PathGFX + "NEBEL04.JPG");
            ResMan.LoadTexture("NEBEL05", Entry.m_PathGFX + "NEBEL05.JPG");
            ResMan.LoadTexture("NEBEL06", Entry.m_PathGFX + "NEBEL06.JPG");
            ResMan.LoadTexture("NEBEL07", Entry.m_PathGFX + "NEBEL07.JPG");
            ResMan.LoadTexture("PLANET01", Entry.m_PathGFX + "PLANET01.JPG");
            ResMan.LoadTexture("STAR01", Entry.m_PathGFX + "STAR01.JPG");
            ResMan.LoadTexture("STAR02", Entry.m_PathGFX + "STAR02.JPG");
            ResMan.LoadTexture("STAR03", Entry.m_PathGFX + "STAR03.JPG");
            ResMan.LoadTexture("STAR04", Entry.m_PathGFX + "STAR04.JPG");
            ResMan.LoadTexture("TECHCIRCLE01", Entry.m_PathGFX + "TECHCIRCLE01.PNG");
            ResMan.LoadTexture("TECHCIRCLE02", Entry.m_PathGFX + "TECHCIRCLE02.PNG");
            ResMan.LoadTexture("TECHCIRCLE03", Entry.m_PathGFX + "TECHCIRCLE03.PNG");

            // Loads a sequence from a folder path ending in '/'. SkyBox.TextureList in FogWarp
            // reads it as "SKYBOX".
            ResMan.LoadTextureSequence("SKYBOX", Entry.m_PathGFX + "SKYBOX/01/");

            // FogWarp assigns this sequence to each particle sprite's TextureSequence.
            ResMan.LoadTextureSequence("EXPLOSION01", Entry.m_PathGFX + "EXPLOSIONS/01/");


            ResMan.LoadTexture("EXPBLEND", Entry.m_PathGFX + "EXPBLEND.JPG");
            ResMan.LoadTexture("NEBULA", Entry.m_PathGFX + "NEBULA.JPG");
            ResMan.LoadTexture("SHOCKWAVE", Entry.m_PathGFX + "SHOCKWAVE.JPG");
            ResMan.LoadTexture("WHITE", Entry.m_PathGFX + "WHITE.JPG");
            ResMan.LoadTexture("ARCHIMEDES", Entry.m_PathGFX + "ARCHIMEDES.JPG");
            // Text images come from m_PathTEXT rather than m_PathGFX.
            ResMan.LoadTexture("CODE", Entry.m_PathTEXT + "CODE.JPG");
            ResMan.LoadTexture("SFX", Entry.m_PathTEXT + "SFX.JPG");
            ResMan.LoadTexture("EVOKE", Entry.m_PathTEXT + "EVOKE.JPG");
            ResMan.LoadTexture("GFX", Entry.m_PathTEXT + "GFX.JPG");
            //SCANLINES
            ResMan.LoadTexture("SCANLINES", Entry.m_PathGFX + "SCANLINES.PNG");
            ResMan.LoadTexture("INTERFACE", Entry.m_PathGFX + "INTERFACE.PNG");

            ResMan.LoadTexture("ZEILE_1_1", Entry.m_PathTEXT + "ZEILE_1_1.PNG");
            ResMan.LoadTexture("ZEILE_1_2", Entry.m_PathTEXT + "ZEILE_1_2.PNG");
            ResMan.LoadTexture("ZEILE_1_3", Entry.m_PathTEXT + "ZEILE_1_3.PNG");
            ResMan.LoadTexture("ZEILE_1_4", Entry.m_PathTEXT + "ZEILE_1_4.PNG");
            ResMan.LoadTexture("ZEILE_2_1", Entry.m_PathTEXT + "ZEILE_2_1.PNG");
            ResMan.LoadTexture("ZEILE_2_2", Entry.m_PathTEXT + "ZEILE_2_2.PNG");
            ResMan.LoadTexture("ZEILE_2_3", Entry.m_PathTEXT + "ZEILE_2_3.PNG");
            ResMan.LoadTexture("ZEILE_2_4", Entry.m_PathTEXT + "ZEILE_2_4.PNG");
            ResMan.LoadTexture("ZEILE_3_1", Entry.m_PathTEXT + "ZEILE_3_1.PNG");
            ResMan.LoadTexture("ZEILE_3_2", Entry.m_PathTEXT + "ZEILE_3_2.PNG");
            ResMan.LoadTexture("ZEILE_3_3", Entry.m_PathTEXT + "ZEILE_3_3.PNG");
            ResMan.LoadTexture("ZEILE_3_4", Entry.m_PathTEXT + "ZEILE_3_4.PNG");
            ResMan.LoadTexture("ZEILE_4_1", Entry.m_PathTEXT + "ZEILE_4_1.PNG");
            ResMan.LoadTexture("ZEILE_4_2", Entry.m_PathTEXT + "ZEILE_4_2.PNG");
            ResMan.LoadTexture("ZEILE_4_3", Entry.m_PathTEXT + "ZEILE_4_3.PNG");
            ResMan.LoadTexture("ZEILE_4_4", Entry.m_PathTEXT + "ZEILE_4_4.PNG");

            // These images are read from the m_PathCREDITS folder.
            ResMan.LoadTexture("SAC", Entry.m_PathCREDITS + "SAC.PNG");
            ResMan.LoadTexture("CARNIVAL", Entry.m_PathCREDITS + "CARNIVAL.PNG");
            ResMan.LoadTexture("FARBRAUSCH", Entry.m_PathCREDITS + "FARBRAUSCH.PNG");
            ResMan.LoadTexture("GREETINGS", Entry.m_PathCREDITS + "GREETINGS.PNG");
            ResMan.LoadTexture("METALLVOTZE", Entry.m_PathCREDITS + "METALLVOTZE.PNG");
            ResMan.LoadTexture("PARADOX", Entry.m_PathCREDITS + "PARADOX.PNG");
            ResMan.LoadTexture("RABENAUGE", Entry.m_PathCREDITS + "RABENAUGE.PNG");
            ResMan.LoadTexture("SCOOPEX", Entry.m_PathCREDITS + "SCOOPEX.PNG");
            
            ResMan.LoadTexture("LOGOEND", Entry.m_PathGFX + "LOGOEND.JPG");

            ResMan.LoadModelFromX("PLANET", Entry.m_PathMODELS + "PLANET.X");
            // PLANET and SONNE are loaded from the same PLANET.X file under two keys.
            ResMan.LoadModelFromX("SONNE", Entry.m_PathMODELS + "PLANET.X");
            ResMan.LoadModelFromX("ASTEROID01", Entry.m_PathMODELS + "ASTEROID01.X");
            ResMan.LoadModelFromX("WINGER", Entry.m_PathMODELS + "WINGER.X");

            ResMan.LoadMusic("MUSIC", Entry.m_PathSOUNDS + "MUSIC.MP3");
        }

        /// <summary>
        /// LOGO is loaded and drawn in a single frame before LoadResources, so that frame is the
        /// last one drawn while the bulk loading runs.
        /// </summary>
        public static void Run()
        {
            ResMan.LoadTexture("LOGO", Entry.m_PathGFX + "LOGO.JPG");

            // The sprite is bound to the engine device. Its Begin/Draw/End calls sit inside
            // BeginScene/EndScene, and it is disposed right after.
            m_Logo = new Microsoft.DirectX.Direct3D.Sprite(Engine.DeviceD3D);
            Engine.BeginScene(System.Drawing.Color.Black);
            Engine.SetupCamera(Engine.ActiveCamera);
            m_Logo.Begin(Microsoft.DirectX.Direct3D.SpriteFlags.None);
            // Draws the 800×600 region of LOGO at the origin with zero centre; the White colour
            // leaves the texture untinted.
            m_Logo.Draw(ResMan.GetTexture("LOGO"), new System.Drawing.Rectangle(0, 0, 800, 600), new Microsoft.DirectX.Vector3(0, 0, 0), new Microsoft.DirectX.Vector3(0, 0, 0), System.Drawing.Color.White);
            m_Logo.End();
            Engine.EndScene(EndSceneFlags.None);
            m_Logo.Dispose();
            // Runs last, after the logo frame has been ended.
            LoadResources();
            
        }
    }
}
