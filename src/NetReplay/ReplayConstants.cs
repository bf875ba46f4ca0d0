/*
 * Holds the constants for the replay view: frame timing, camera limits, the field volume, and the
 * child-object paths, resource paths, effect names and fallback ids for camera, ball, player and
 * offside objects. All members are compile-time constants except FieldBounds, which is a static
 * readonly Bounds built from the three field dimensions.
 */
namespace NetReplay {
  using UnityEngine;

  public static class ReplayConstants {
    /// <summary>
    /// At 25 frames per second, one frame spans 1/25 = 0.04 seconds.
    /// </summary>
    public const float FrameRate = 25.0f;
    public const float Tolerance = 0.00001f;

    public static class Camera {
      public static class FreeLookConfig {
        public const float TiltThresholdFactor = 4.0f;
        public const float TiltFactor = 120.0f;
        public const float MinTilt = 0.0f;
        public const float MaxTilt = 90.0f;
        public const float MinDistance = 5.0f;
        public const float MaxDistance = 50.0f;

        public const float FieldWidth = 104.60f;
        public const float FieldHeight = 40.0f;
        public const float FieldLength = 70.0f;

        /// <summary>
        /// Bounds takes a center and a full size. Placing the center at half the height lifts the
        /// box so it spans y 0 to 40, while x spans ±52.3 and z spans ±35 around the origin.
        /// </summary>
        public static readonly Bounds FieldBounds = new Bounds(
        new Vector3(0.0f, FieldHeight / 2.0f, 0.0f),
        new Vector3(FieldWidth, FieldHeight, FieldLength));
      }

      public static class FreeLookPrefab {
        /// <summary>
        /// Each path extends the previous one by one child, so the hierarchy nests tilt, then
        /// distance, then camera. Renaming an object in the prefab means updating every path that
        /// contains its name.
        /// </summary>
        public const string PivotRelativePath = "";
        public const string TiltRelativePath = "TouchCameraTilt";
        public const string DistanceRelativePath = "TouchCameraTilt/TouchCameraDistance";
        public const string CameraRelativePath =
        "TouchCameraTilt/TouchCameraDistance/TouchCamera";
      }

      public static class PredefinedConfig {
        /// <summary>
        /// The aux angles are limited symmetrically to ±15 on both axes, and the aux distance to
        /// ±20.
        /// </summary>
        public const float AuxEulerAngleFactor = 120.0f;
        public const float MinAuxEulerAngleX = -15.0f;
        public const float MaxAuxEulerAngleX = 15.0f;
        public const float MinAuxEulerAngleY = -15.0f;
        public const float MaxAuxEulerAngleY = 15.0f;
        public const float AuxDistanceFactor = 120.0f;
        public const float MinAuxDistance = -20.0f;
        public const float MaxAuxDistance = 20.0f;
      }

      public static class PredefinedPrefab {
        /// <summary>
        /// Position and rotation share the empty path, so both name the same object. The aux
        /// rotation, distance, aux distance and camera objects nest below it in that order.
        /// </summary>
        public const string PositionRelativePath = "";
        public const string RotationRelativePath = "";
        public const string AuxRotationRelativePath = "CameraAuxRotation";
        public const string DistanceRelativePath = "CameraAuxRotation/CameraDistance";
        public const string AuxDistanceRelativePath =
        "CameraAuxRotation/CameraDistance/CameraAuxDistance";
        public const string CameraRelativePath =
        "CameraAuxRotation/CameraDistance/CameraAuxDistance/Camera";
      }

      public static class Resources {
        public const string PrefabPath = "Camera/CameraPrefab";
      }
    }

    public static class Ball {
      public static class Config {
        public const float BallRadius = 0.118f;
        /// <summary>
        /// Combined with FrameRate, this gives 20 × 25 = 500 roll steps per second.
        /// </summary>
        public const int BallRollFramesPerFrame = 20;
      }

      public static class Prefab {
        public const string PositionRelativePath = "Position";
        public const string RotationRelativePath = "Position/Rotation";
        public const string TrackRelativePath = "Track";
        public const string SpayRelativePath = "Position/Rotation/Spray";
      }

      public static class Resources {
        public const string PrefabPath = "Ball/BallPrefab";
      }
    }

    public static class Effects {
      /// <summary>
      /// Each effect pairs a readable Name with a separate GameMarkType string in different
      /// wording, for example "Command circles" and "circles command". One cannot be derived from
      /// the other, so both must be kept exactly as written.
      /// </summary>
      public static class BallSpray {
        public const string Name = "Ball spray";
        public const string GameMarkType = "ball spray";
      }

      public static class BallTrack {
        public const string Name = "Ball track";
        public const string GameMarkType = "ball track";
      }

      public static class CommandCircles {
        public const string Name = "Command circles";
        public const string GameMarkType = "circles command";
      }

      public static class Offside {
        public const string Name = "Offside";
        public const string GameMarkType = "offside";
      }

      public static class PlayerHighlights {
        public const string Name = "Player highlights";
        public const string GameMarkType = "circles player";
      }

      public static class PlayerNames {
        public const string Name = "Player names";
        public const string GameMarkType = "name player";
      }

      public static class SlowMotion {
        public const string Name = "Slow motion";
        public const string GameMarkType = "slowmotion";
      }

      public static class View360 {
        public const string Name = "View 360";
        public const string GameMarkType = "view360";
      }
    }

    public static class FreeLookPreset {
      public const string Name = "Free look";
    }

    public static class Human {
      public static class Config {
        public const string GoalkeeperSpeciality = "GK";
        public const int LookToNextOffset = 1;
      }

      public static class Prefab {
        public const string PositionRelativePath = "Position";
        public const string RotationRelativePath = "Position/Rotation";
        public const string TrackRelativePath = "Track";
        /// <summary>
        /// All seven hair paths share the same bone chain down to Head, so any change to that part
        /// of the player hierarchy affects every one of them.
        /// </summary>
        public const string HairBraidsRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_braids";
        public const string HairHairRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_hair";
        public const string HairLongRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_long";
        public const string HairLongHoopRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_longhoop";
        public const string HairMohawkRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_mohawk";
        public const string HairShortRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_short";
        public const string HairTailRelativePath =
        "Position/Rotation/Player/Pelvis/Spine/Spine1/Neck/Head/hair_tail";
        /// <summary>
        /// Skin and uniform use the same object path and are told apart only by the material names
        /// "skin" and "uniform_number".
        /// </summary>
        public const string SkinRelativePath =
        "Position/Rotation/Player/PlayerSkin";
        public const string SkinMaterialName = "skin";
        public const string UniformRelativePath =
        "Position/Rotation/Player/PlayerSkin";
        public const string UniformMaterialName = "uniform_number";
        public const string NameRelativePath = "Position/Name";
        public const string CircleHighlightRelativePath = "Position/CircleHighlight";
      }

      public static class Resources {
        public const string PrefabPath = "Player/PlayerPrefab";
        public const string HairTexturesPath = "Player/Textures/Hairs";
        public const string SkinTexturesPath = "Player/Textures/Skins";
        public const string UniformTexturesPath = "Player/Textures/Uniforms";
        public const string AnimationClipsPath = "Player/Animations";
        public const string FallbackHumanAnimationId = "Stand09_F";
      }
    }

    public static class Incidents {
      public static class Resources {
        public const string XmlPath = "Xml";
        public const string MatchesFileName = "matches.xml";
        public const string GoalsFileName = "goals.xml";
      }
    }

    /// <summary>
    /// As with the ball and player prefabs, the offside model sits under a Position child.
    /// </summary>
    public static class Offside {
      public static class Prefab {
        public const string PositionRelativePath = "Position";
        public const string ModelRelativePath = "Position/Offside";
      }

      public static class Resources {
        public const string PrefabPath = "Objects/OffsidePrefab";
      }
    }
  }
}
