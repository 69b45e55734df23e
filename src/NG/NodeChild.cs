using System.Collections.Generic;
using UnityEngine;

namespace NG
{
    /// <summary>
    /// One guide step: its kind and the message that NGController.Update reads for it. Each
    /// factory stores its arguments under the keys and value types that Update casts them to.
    /// </summary>
    public class NodeChild
    {
        public NodeType mType;
        public Dictionary<string, object> mMessage = new Dictionary<string, object>();

        private NodeChild(NodeType type)
        {
            mType = type;
        }

        /// <summary>
        /// Saves the guide progress. The sequence runner adds the load id and the step to resume from.
        /// </summary>
        public static NodeChild Save()
        {
            return new NodeChild(NodeType.Save);
        }

        public static NodeChild Hidden(string[] objectPaths)
        {
            NodeChild child = new NodeChild(NodeType.Hidden);
            child.mMessage.Add("Strs", objectPaths);
            return child;
        }

        public static NodeChild Show(string[] objectPaths)
        {
            NodeChild child = new NodeChild(NodeType.Show);
            child.mMessage.Add("Strs", objectPaths);
            return child;
        }

        /// <summary>
        /// Holds until the player clicks the object at this path.
        /// </summary>
        public static NodeChild Click(string objectPath)
        {
            NodeChild child = new NodeChild(NodeType.Click);
            child.mMessage.Add("Str", objectPath);
            return child;
        }

        public static NodeChild Play(string objectPath, string animationName)
        {
            NodeChild child = new NodeChild(NodeType.Play);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Str2", animationName);
            return child;
        }

        /// <summary>
        /// Sets the localization key of the UILocalize on the object at this path.
        /// </summary>
        public static NodeChild Say(string objectPath, string content)
        {
            NodeChild child = new NodeChild(NodeType.Say);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Str2", content);
            return child;
        }

        /// <summary>
        /// Moves objectPath onto targetPath plus the offset, with the given absolute Euler rotation.
        /// </summary>
        public static NodeChild Move(string objectPath, string targetPath, Vector3 offset, Vector3 rotation)
        {
            NodeChild child = new NodeChild(NodeType.Move);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Str2", targetPath);
            child.mMessage.Add("Vector", offset);
            child.mMessage.Add("Vector2", rotation);
            return child;
        }

        public static NodeChild MoveMainCamera(Vector3 position, int orthographicSize)
        {
            NodeChild child = new NodeChild(NodeType.MoveMainCamera);
            child.mMessage.Add("Vector", position);
            child.mMessage.Add("Int", orthographicSize);
            return child;
        }

        /// <summary>
        /// Tweens the main camera to position over duration; a negative size leaves the zoom.
        /// </summary>
        public static NodeChild TweenMainCamera(Vector3 position, float duration, float orthographicSize)
        {
            NodeChild child = new NodeChild(NodeType.TweenMainCamera);
            child.mMessage.Add("Vector", position);
            child.mMessage.Add("Float", duration);
            child.mMessage.Add("Float2", orthographicSize);
            return child;
        }

        public static NodeChild OpenBox(string[] objectPaths)
        {
            NodeChild child = new NodeChild(NodeType.OpenBox);
            child.mMessage.Add("Strs", objectPaths);
            return child;
        }

        public static NodeChild CloseBox(string[] objectPaths)
        {
            NodeChild child = new NodeChild(NodeType.CloseBox);
            child.mMessage.Add("Strs", objectPaths);
            return child;
        }

        public static NodeChild Wait(WaitType waitType)
        {
            NodeChild child = new NodeChild(NodeType.Wait);
            child.mMessage.Add("WaitType", waitType);
            return child;
        }

        public static NodeChild Start(StartType startType)
        {
            NodeChild child = new NodeChild(NodeType.Start);
            child.mMessage.Add("StartType", startType);
            return child;
        }

        /// <summary>
        /// A start with parameters: the first is stored as "Int", the second as "Str".
        /// </summary>
        public static NodeChild Start(StartType startType, object[] values)
        {
            NodeChild child = Start(startType);
            if (values != null && values.Length > 0)
            {
                child.mMessage.Add("Int", (int)values[0]);
            }
            if (values != null && values.Length > 1)
            {
                child.mMessage.Add("Str", (string)values[1]);
            }
            return child;
        }

        /// <summary>
        /// Lets the sequence sleep for the given seconds without posting a message.
        /// </summary>
        public static NodeChild Free(float seconds)
        {
            NodeChild child = new NodeChild(NodeType.Free);
            child.mMessage.Add("Float", seconds);
            return child;
        }

        public static NodeChild OpenBuild(EBuildType buildType)
        {
            NodeChild child = new NodeChild(NodeType.OpenBuild);
            child.mMessage.Add("EBuildType", buildType);
            return child;
        }

        public static NodeChild OpenHero(EHeroAttributeType heroAttributeType)
        {
            NodeChild child = new NodeChild(NodeType.OpenHero);
            child.mMessage.Add("EHeroAttributeType", heroAttributeType);
            return child;
        }

        /// <summary>
        /// Enables or disables the UIScrollView on the object at this path.
        /// </summary>
        public static NodeChild OCScrollView(string objectPath, bool enabled)
        {
            NodeChild child = new NodeChild(NodeType.OCScrollView);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Bool", enabled);
            return child;
        }

        public static NodeChild BattlePause(bool pause)
        {
            NodeChild child = new NodeChild(NodeType.BattlePause);
            child.mMessage.Add("Bool", pause);
            return child;
        }

        /// <summary>
        /// Holds while the label at this path reads as a number at or above value.
        /// </summary>
        public static NodeChild WaitLabel(string objectPath, int value)
        {
            NodeChild child = new NodeChild(NodeType.WaitLabel);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Int", value);
            return child;
        }

        public static NodeChild OpenPve()
        {
            return new NodeChild(NodeType.OpenPve);
        }

        public static NodeChild ClosePve()
        {
            return new NodeChild(NodeType.ClosePve);
        }

        /// <summary>
        /// Sets the local scale of the object at this path.
        /// </summary>
        public static NodeChild Translate(string objectPath, Vector3 scale)
        {
            NodeChild child = new NodeChild(NodeType.Translate);
            child.mMessage.Add("Str", objectPath);
            child.mMessage.Add("Vector", scale);
            return child;
        }

        public static NodeChild PlaySound(string sound)
        {
            NodeChild child = new NodeChild(NodeType.PlaySound);
            child.mMessage.Add("Str", sound);
            return child;
        }

        public static NodeChild UpdatePveProcess(int levelTemplateId, int star)
        {
            NodeChild child = new NodeChild(NodeType.UpdatePveProcess);
            child.mMessage.Add("levelTemplateId", levelTemplateId);
            child.mMessage.Add("star", star);
            return child;
        }
    }
}
