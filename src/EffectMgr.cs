/*
 * Spawns effect prefabs from the resources loaded by the ResourceManager base, indexed by TYPE
 * values that callers cast to int. Create places an effect with identity rotation and destroys it
 * after two seconds. CreateDontDelete places it the same way but leaves its lifetime to the
 * caller. CreateEx checks the index, loads the prefab on demand, and also destroys the effect
 * after two seconds.
 */
using UnityEngine;
public class EffectMgr : ResourceManager<EffectMgr>
{
    public GameObject[] effects;

    public GameObject Create(int effectIdx, Vector3 pos)
    {
        // Placement is done by the three-argument Create, and this overload only adds the
        // two-second timed destroy, so the returned object is valid only briefly.
        var ef = Create(effectIdx, pos, Quaternion.identity);
        DestroyObject(ef, 2.0f);
        return ef;
    }

    public GameObject CreateEx(int effectIdx, Vector3 pos)
    {
        // Rejects negative or out-of-range indexes and entries with an empty path. For example,
        // index 28 with 20 loaded objects logs the error and returns null, which callers must
        // handle.
        if (effectIdx < Objects.Length && effectIdx >= 0 && !string.IsNullOrEmpty(list[effectIdx].path))
        {
            // Prefabs load lazily: a slot that is still null is filled by LoadObject before it is
            // instantiated.
            if(Objects[effectIdx] == null)
            {
                LoadObject(effectIdx);
            }

            // Only the position is set afterwards, so the instance keeps the prefab's own
            // rotation.
            var other = Instantiate(Objects[effectIdx]);
            other.transform.position = pos;
            DestroyObject(other, 2.0f);
            return other;
        }

        Debug.Log("Effect Create Idx Error!:: "+effectIdx);
        return null;
    }

    public GameObject CreateDontDelete(int effectIdx, Vector3 pos)
    {
        // No timed destroy here, so the caller owns the object, as DropItemCtl does by parenting
        // the effect to the item.
        return Create(effectIdx, pos, Quaternion.identity);
    }

    /// <summary>
    /// Each member's value equals its numeric suffix and serves directly as an index into Objects.
    /// </summary>
    public enum TYPE
    {
        TYPE_000 = 0,
        TYPE_001 = 1,
        TYPE_002 = 2,
        TYPE_003 = 3,
        TYPE_004 = 4,
        TYPE_005 = 5,
        TYPE_006 = 6,
        TYPE_007 = 7,
        TYPE_008 = 8,
        TYPE_009 = 9,

        TYPE_010 = 10,
        TYPE_011 = 11,
        TYPE_012 = 12,
        TYPE_013 = 13,
        TYPE_014 = 14,
        TYPE_015 = 15,
        TYPE_016 = 16,
        TYPE_017 = 17,
        TYPE_018 = 18,
        TYPE_019 = 19,

        TYPE_020 = 20,
        TYPE_021 = 21,
        TYPE_022 = 22,
        TYPE_023 = 23,
        TYPE_024 = 24,
        TYPE_025 = 25,
        TYPE_026 = 26,
        TYPE_027 = 27,
        TYPE_028 = 28,
        TYPE_029 = 29,

        TYPE_030 = 30,
        TYPE_031 = 31,
        TYPE_032 = 32,
        TYPE_033 = 33,
        TYPE_034 = 34,
        TYPE_035 = 35,
        TYPE_036 = 36,
        TYPE_037 = 37,
        TYPE_038 = 38,
        TYPE_039 = 39,

        TYPE_040 = 40,
        TYPE_041 = 41,
        TYPE_042 = 42,
        TYPE_043 = 43,
        TYPE_044 = 44,
        TYPE_045 = 45,
        TYPE_046 = 46,
        TYPE_047 = 47,
        TYPE_048 = 48,
        TYPE_049 = 49,

        TYPE_050 = 50,
        TYPE_051 = 51,
        TYPE_052 = 52,
        TYPE_053 = 53,
        TYPE_054 = 54,
        TYPE_055 = 55,
        TYPE_056 = 56,
        TYPE_057 = 57,
        TYPE_058 = 58,
        TYPE_059 = 59,

        TYPE_060 = 60,
        TYPE_061 = 61,
        TYPE_062 = 62,
        TYPE_063 = 63,
        TYPE_064 = 64,
        TYPE_065 = 65,
        TYPE_066 = 66,
        TYPE_067 = 67,
        TYPE_068 = 68,
        TYPE_069 = 69,

        TYPE_070 = 70,
        TYPE_071 = 71,
        TYPE_072 = 72,
        TYPE_073 = 73,
        TYPE_074 = 74,
        TYPE_075 = 75,
        TYPE_076 = 76,
        TYPE_077 = 77,
        TYPE_078 = 78,
        TYPE_079 = 79,

        TYPE_080 = 80,
        TYPE_081 = 81,
        TYPE_082 = 82,
        TYPE_083 = 83,
        TYPE_084 = 84,
        TYPE_085 = 85,
        TYPE_086 = 86,
        TYPE_087 = 87,
        TYPE_088 = 88,
        TYPE_089 = 89,

        TYPE_090 = 90,
        TYPE_091 = 91,
        TYPE_092 = 92,
        TYPE_093 = 93,
        TYPE_094 = 94,
        TYPE_095 = 95,
        TYPE_096 = 96,
        TYPE_097 = 97,
        TYPE_098 = 98,
        TYPE_099 = 99,

    }
}
