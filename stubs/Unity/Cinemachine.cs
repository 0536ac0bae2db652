// Stand-in for the Cinemachine package: a virtual camera that follows a target, runs its
// extensions' pipeline callbacks and drives the main camera.
using System;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage { Body, Aim, Noise, Finalize }
    }

    public struct CameraState
    {
        public Vector3 RawPosition;
        public Quaternion RawOrientation;
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform Follow;
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        void LateUpdate()
        {
            // The camera sits exactly on the Follow target with the virtual camera's own rotation,
            // whereas real Cinemachine places and aims it through its Body and Aim components.
            var state = new CameraState
            {
                RawPosition = Follow ? Follow.position : transform.position,
                RawOrientation = transform.rotation
            };
            var extensions = gameObject.components.OfType<CinemachineExtension>().Where(e => e.enabled).ToArray();
            foreach (CinemachineCore.Stage stage in Enum.GetValues(typeof(CinemachineCore.Stage)))
            {
                foreach (var extension in extensions)
                {
                    extension.PostPipelineStageCallback(this, stage, ref state, Time.deltaTime);
                }
            }
            transform.position = state.RawPosition;
            transform.rotation = state.RawOrientation;
            var camera = Camera.main;
            if (camera == null) return;
            camera.transform.position = state.RawPosition;
            camera.transform.rotation = state.RawOrientation;
        }
    }

    public abstract class CinemachineExtension : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected internal abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);
    }
}
