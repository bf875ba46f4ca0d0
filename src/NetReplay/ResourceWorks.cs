/*
 * Loads assets from Unity Resources folders by fixed relative paths: XML text, prefabs, textures
 * and animation clips. One uniform texture is read instead from a file under the application's
 * data folder. Texture and clip loaders build their paths through GetPath, which strips any
 * directory and extension from the caller's name. Resources.Load returns null when nothing exists
 * at a path, and these loaders pass that null on.
 */
using System.IO;
using UnityEngine;

namespace NetReplay
{
    public static class ResourceWorks
    {
        /// <summary>
        /// Resources paths take no extension, so only the bare file name is kept; folder
        /// "Player/Textures/Hairs" with "dark.png" gives "Player/Textures/Hairs/dark".
        /// </summary>
        private static string GetPath(string folderName, string fileName)
        {
            return folderName + "/" + Path.GetFileNameWithoutExtension(fileName);
        }

        /// <summary>
        /// The name goes under Xml/ as given, not through GetPath, so it must carry no extension; a
        /// missing asset gives null, which XmlWorks.Load checks.
        /// </summary>
        public static string LoadXml(string fileName)
        {
            var xmlAsset = Resources.Load<TextAsset>("Xml/" + fileName);
            return xmlAsset != null ? xmlAsset.text : null;
        }

        /// <summary>
        /// Players and referees use the same prefab, so both public loaders call this.
        /// </summary>
        private static GameObject LoadHumanPrefab()
        {
            return Resources.Load<GameObject>("Player/PlayerPrefab");
        }

        public static GameObject LoadPlayerPrefab()
        {
            return LoadHumanPrefab();
        }

        public static GameObject LoadRefereePrefab()
        {
            return LoadHumanPrefab();
        }

        public static GameObject LoadBallPrefab()
        {
            return Resources.Load<GameObject>("Ball/BallPrefab");
        }

        public static GameObject LoadOffsidePrefab()
        {
            return Resources.Load<GameObject>("Objects/OffsidePrefab");
        }

        public static GameObject LoadCameraPrefab()
        {
            Debug.Log("Camera/CameraPrefab");
            return Resources.Load<GameObject>("Camera/CameraPrefab");
        }

        public static Texture2D LoadPlayerHairTexture(string fileName)
        {
            return Resources.Load<Texture2D>(GetPath("Player/Textures/Hairs", fileName));
        }

        public static Texture2D LoadPlayerSkinTexture(string fileName)
        {
            return Resources.Load<Texture2D>(GetPath("Player/Textures/Skins", fileName));
        }

        public static Texture2D LoadPlayerUniformTexture(string fileName)
        {
            return Resources.Load<Texture2D>(GetPath("Player/Textures/Uniforms", fileName));
        }

        /// <summary>
        /// Reads Forms under Application.dataPath at run time rather than from Resources, and the
        /// name keeps its extension. A missing file gives null; the 2x2 size is replaced by the
        /// decoded image size in LoadImage.
        /// </summary>
        public static Texture2D LoadPlayerUniformTextureExt(string fileName)
        {
            Texture2D tex = null;
            byte[] fileData;
            string filePath = Application.dataPath + "/Forms/" + fileName;
            if (File.Exists(filePath))
            {
                fileData = File.ReadAllBytes(filePath);
                tex = new Texture2D(2, 2);
                tex.LoadImage(fileData);
            }
            return tex;
        }

        public static Texture2D LoadPlayerUniformNumbersTexture()
        {
            return Resources.Load<Texture2D>(GetPath("Player/Textures", "numbers"));
        }

        public static AnimationClip LoadPlayerAnimationClip(string fileName)
        {
            return Resources.Load<AnimationClip>(GetPath("Player/Animations", fileName));
        }
    }
}
