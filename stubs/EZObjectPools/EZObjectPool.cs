// Stands in for EZ Object Pools' EZObjectPool: a named pool of inactive copies of a template, kept under the pool.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public string PoolName;
        public int PoolSize;
        public bool AutoResize;
        public bool InstantiateOnAwake = true;

        private readonly List<GameObject> pooled = new List<GameObject>();

        private void Awake()
        {
            if (InstantiateOnAwake)
                Fill();
        }

        private void Start()
        {
            Fill();
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            Fill();

            obj = null;
            foreach (GameObject candidate in pooled)
            {
                if (!candidate.activeSelf)
                {
                    obj = candidate;
                    break;
                }
            }

            if (obj == null && AutoResize && Template != null)
                obj = AddObject();

            if (obj == null)
                return false;

            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        public void TryGetNextObject(Vector3 pos, Quaternion rot)
        {
            GameObject obj;
            TryGetNextObject(pos, rot, out obj);
        }

        public void AllInActive()
        {
            foreach (GameObject obj in pooled)
            {
                if (obj != null && obj.activeSelf)
                    obj.SetActive(false);
            }
        }

        // Tops the pool up to PoolSize, replacing copies that were destroyed.
        private void Fill()
        {
            pooled.RemoveAll(obj => obj == null);

            if (Template == null)
                return;

            while (pooled.Count < PoolSize)
                AddObject();
        }

        private GameObject AddObject()
        {
            GameObject obj = Instantiate(Template, transform);
            obj.name = Template.name;
            obj.SetActive(false);
            pooled.Add(obj);
            return obj;
        }
    }
}
