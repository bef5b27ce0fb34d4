using UnityEngine;

namespace _Scripts.UI._UIBase
{
    //Derive the Scale from the proximity between other Object.... the range is defined by the Min-Max Scale and the Min-Distance Parameter
    public class UIProximityScale : MonoBehaviour
    {
        //The Needed Axis to specified which Axis are taken for the Proximity-Scale calculation
        public enum ProximityAxis { X, Y }

        public Vector3 maxScale;
    
        public Vector3 minScale;

        public ProximityAxis proximityAxis = ProximityAxis.Y;

        public Transform proximityObject;

        public float minScaleDistance;

        Transform targetObject;

        // Use this for initialization
        void Start()
        {
            targetObject = gameObject.transform;
        }
    
        /// <summary>
        /// Scale falls linearly from maxScale at zero distance to minScale at minScaleDistance
        /// along the chosen axis, then stays at minScale. With minScaleDistance 100 and a distance
        /// of 25, scale is max - (max - min) * 0.25.
        /// </summary>
        void Update()
        {
            // proximityObject must be assigned; it is read every frame.
            if (proximityAxis == ProximityAxis.Y)
            {
                float theProximityObjPosY = (targetObject.position.y);
                float theTagetObjPosY = (proximityObject.position.y);
                float diff = Mathf.Abs(theProximityObjPosY - theTagetObjPosY);
            
                if (diff > minScaleDistance)
                {
                    targetObject.transform.localScale = minScale;
                }
                else
                {
                    // A minScaleDistance of zero with zero distance gives 0/0, so the scale
                    // becomes NaN.
                    targetObject.transform.localScale = maxScale - (maxScale - minScale) * diff / minScaleDistance;
                }
            }
            else
            {
                float theProximityObjPosY = (targetObject.position.x);
                float theTagetObjPosY = (proximityObject.position.x);
                float diff = Mathf.Abs(theProximityObjPosY - theTagetObjPosY);
            
                if (diff > minScaleDistance)
                {
                    targetObject.transform.localScale = minScale;
                }
                else
                {
                    targetObject.transform.localScale = maxScale - (maxScale - minScale) * diff / minScaleDistance;
                }
            }
        
        }
    }
}
