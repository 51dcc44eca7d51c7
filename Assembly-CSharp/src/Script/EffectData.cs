/*
 * Holds one effect's settings: prefab, DummyType, CastType (Attack by default), animation name,
 * rotation and attach flags.
 */
using UnityEngine;

namespace Script
{
    public class EffectData
    {
        public DummyType m_DummyType;
        public CastType m_CastType = CastType.Attack;
        public GameObject m_EffectPrefab;
        public string m_AnimationName = string.Empty;
        public bool m_IsRot = true;
        public bool m_IsAttach;
    }
}
