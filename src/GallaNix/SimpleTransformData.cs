/*
 * Plain holders for transform values that outlive the Transform they came from. TransformData
 * keeps world position and rotation, local values and a parent reference, and Copy makes a
 * separate duplicate of them. TransformMetaData snapshots every position, angle and scale of a
 * Transform, either field by field or through copyTransformMetaDataFromGameObj.
 */
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class TransformData
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localPosition;
        public Vector3 localScale;
        public Quaternion localRotation;
        public Transform parent;

        public TransformData () {}
        public TransformData (Vector3 _position,Quaternion _rotation, Vector3 _localRotation)
        {
            this.position = _position;
            this.rotation = _rotation;
            this.localScale = _localRotation;
        }
        public TransformData Copy()
        {
            // Vectors and quaternions are structs and copy by value, but parent is a reference, so
            // the copy points at the same Transform.
            return new TransformData()
            {   position = this.position,
                rotation = this.rotation,
                localPosition = this.localPosition,
                localScale = this.localScale,
                localRotation = this.localRotation,
                parent = this.parent
            };
        }
    }

    public class TransformMetaData
    {
        public Vector3 position, localPosition, eulerAngles, localEulerAngles, localScale;
        public Quaternion rotation, localRotation;
        public TransformMetaData ()
        {
            // A default snapshot gets unit scale rather than zero, so an unset snapshot describes
            // an unscaled object instead of one with no size.
            this.localScale = Vector3.one;
        }
        public TransformMetaData (Vector3 _pos, Vector3 _localPos, Vector3 _Eangle, Vector3 _localEangle,
                                 Quaternion _rotation, Quaternion _localRotation, Vector3 _localScale)
        {
            this.position = _pos;
            this.localPosition = _localPos;
            this.eulerAngles = _Eangle;
            this.localEulerAngles = _localEangle;
            this.rotation = _rotation;
            this.localRotation = _localRotation;
            this.localScale = _localScale;
        }

        public TransformMetaData (Transform _trans)
        {
            // World and local values, in both Euler and quaternion form, are read at this moment;
            // later changes to the Transform do not reach the snapshot.
            this.position = _trans.position;
            this.localPosition = _trans.localPosition;
            this.eulerAngles = _trans.eulerAngles;
            this.localEulerAngles = _trans.localEulerAngles;
            this.rotation = _trans.rotation;
            this.localRotation = _trans.localRotation;
            this.localScale = _trans.localScale;
        }

        public static TransformMetaData copyTransformMetaDataFromGameObj (GameObject _obj)
        {
            Transform trans = _obj.transform;
            return new TransformMetaData (trans);
        }
    }
}
