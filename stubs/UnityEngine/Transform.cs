// Stand-in of the Unity engine: Transform and RectTransform (the object tree; plain position values, no matrices).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        [SerializeField] private Vector3 _localPosition;
        [SerializeField] private Quaternion _localRotation = Quaternion.identity;
        [SerializeField] private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        /// <summary>position = parent.position + localPosition.</summary>
        public Vector3 position
        {
            // Unlike Unity, parent rotation and scale are ignored: a parent at (1,0,0) turned 90°
            // about y gives a child at local (1,0,0) the world position (2,0,0).
            get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = _localScale;
                for (Transform p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p._localScale);
                return s;
            }
        }

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null) t = t._parent;
                return t;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index) { return _children[index]; }

        /// <summary>A direct child by name (inactive ones too); "a/b" goes down several levels.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children) if (c._go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 world = position;
            bool was = _go.activeInHierarchy;
            Attach(p);
            // Only the world position is kept here; Unity also keeps world rotation and scale when
            // worldPositionStays is true.
            if (worldPositionStays) position = world;
            bool now = _go.activeInHierarchy;
            if (was != now) { if (now) Engine.Activate(_go); else Engine.Deactivate(_go); }
        }

        /// <summary>Moves in the tree without lifecycle calls.</summary>
        internal void Attach(Transform p)
        {
            if (_parent != null) _parent._children.Remove(this);
            else Engine._roots.Remove(_go);
            _parent = p;
            if (p != null) p._children.Add(this);
            else if (!_go._asset) Engine._roots.Add(_go);
        }

        public void SetSiblingIndex(int index)
        {
            // A root object's order is left unchanged here, while Unity reorders it among the
            // scene's roots.
            if (_parent == null) return;
            List<Transform> list = _parent._children;
            list.Remove(this);
            list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 _anchoredPosition;
        [SerializeField] private Vector2 _sizeDelta;

        public Vector2 anchoredPosition { get { return _anchoredPosition; } set { _anchoredPosition = value; localPosition = new Vector3(value.x, value.y, localPosition.z); } }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(_anchoredPosition.x, _anchoredPosition.y, localPosition.z); }
            set { _anchoredPosition = new Vector2(value.x, value.y); localPosition = value; }
        }

        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
    }
}
