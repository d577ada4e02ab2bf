/*
 * A MonoBehaviour that holds Inspector-tunable offsets, scales and lifetimes for effects, and
 * spawns effect prefabs loaded through Resources near a given transform, then schedules each one's
 * destruction. Each spawn method picks a left or right offset by testing whether the transform's x
 * scale is exactly 1. ShowChuanSongEffect spawns at once and leaves the effect unparented. The two
 * coroutines first wait the given time, then parent the effect to the transform so it moves with
 * it. Start fills m_DataSettings from the scene when it was not assigned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZombieEffectDataSettings : MonoBehaviour
{
    public Vector3 GuaiChuanSongEffectPos_L = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectPos_R = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectScale_Kind5 = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectScale_Kind4 = new Vector3(0.0028f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectScale_Kind3 = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectScale_Kind2 = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public Vector3 GuaiChuanSongEffectScale_Kind1 = new Vector3(0.0058f, 0.0058f, 0.0058f);

    public float GuaiChuanSongEffectDestroyTime = 0.8f;

    public float GuaiBirthtime = 0.8f;

    public float GuaiSiWanBaoZha01DestroyTime = 0.8f;

    public float GuaiSiWanBaoZha02DestroyTime = 0.8f;

    public float GuaiBaoZha01DestroyTime = 2.5f;

    [HideInInspector]
    public DataSettings m_DataSettings;

    public Vector3 ItemCoinPos = new Vector3(0f, 0f, 0f);

    public Vector3 RenWuPenXuePos_L = new Vector3(-0.2f, 1f, 0.5f);

    public Vector3 RenWuPenXuePos_R = new Vector3(0.2f, 1f, 0.5f);

    public float KillRenWuPenXueTime = 0.45f;

    public virtual void Start()
    {
        // The lookup only runs when the field is unset; GameObject.Find matches active scene
        // objects by exact name.
        if (!this.m_DataSettings)
        {
            this.m_DataSettings = (DataSettings)GameObject.Find("DataSettings").transform.GetComponent(typeof(DataSettings));
        }
    }

    public virtual void ShowChuanSongEffect(Transform guaiTransform, int id)
    {
        Vector3 position;
        // Only an x scale of exactly 1 selects the left offset; any other value, such as a
        // mirrored -1 or a scaled 1.2, selects the right offset.
        if (guaiTransform.localScale.x == 1f)
        {
            position = guaiTransform.position + this.GuaiChuanSongEffectPos_L;
        }
        else
        {
            position = guaiTransform.position + this.GuaiChuanSongEffectPos_R;
        }
        GameObject effect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/data/effect/guaichuansong", typeof(GameObject)), position, Quaternion.identity);
        // Ids fall into five groups that repeat every five: 1, 6 and 11 use Kind1, and so on up to
        // 5, 10 and 15 for Kind5. For example, id 7 gets Kind2. Any id outside 1 to 15 leaves the
        // prefab's own child scale unchanged.
        switch (id)
        {
            case 1:
            case 6:
            case 11:
                effect.transform.GetChild(0).localScale = this.GuaiChuanSongEffectScale_Kind1;
                break;

            default:
                if (id != 2 && id != 7 && id != 12)
                {
                    if (id != 3 && id != 8 && id != 13)
                    {
                        if (id != 4 && id != 9 && id != 14)
                        {
                            if (id == 5 || id == 10 || id == 15)
                            {
                                effect.transform.GetChild(0).localScale = this.GuaiChuanSongEffectScale_Kind5;
                            }
                        }
                        else
                        {
                            effect.transform.GetChild(0).localScale = this.GuaiChuanSongEffectScale_Kind4;
                        }
                    }
                    else
                    {
                        effect.transform.GetChild(0).localScale = this.GuaiChuanSongEffectScale_Kind3;
                    }
                }
                else
                {
                    effect.transform.GetChild(0).localScale = this.GuaiChuanSongEffectScale_Kind2;
                }
                break;
        }
        // The effect is removed after GuaiChuanSongEffectDestroyTime, which defaults to 0.8
        // seconds.
        UnityEngine.Object.Destroy(effect, this.GuaiChuanSongEffectDestroyTime);
    }

    public virtual IEnumerator ShowSiWanBaoZhaEffect(float time, Transform guaiTransform, int id, Vector3 GuaiSiWanBaoZhaPos_L, Vector3 GuaiSiWanBaoZhaPos_R, Vector3 GuaiSiWanBaoZhaScale)
    {
        // This method must be started with StartCoroutine. Calling it directly only builds an
        // enumerator, so nothing would spawn.
        yield return new WaitForSeconds(time);
        GameObject Effect = null;
        Vector3 pos;
        if (guaiTransform.localScale.x == 1f)
        {
            pos = guaiTransform.position + GuaiSiWanBaoZhaPos_L;
        }
        else
        {
            pos = guaiTransform.position + GuaiSiWanBaoZhaPos_R;
        }
        // Ids below 10 are zero-padded in the resource path. For example, id 3 loads guai03baozha
        // and id 12 loads guai12baozha.
        if (id < 10)
        {
            Effect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/data/effect/guaibaozha/guai0" + id + "baozha", typeof(GameObject)), pos, Quaternion.identity);
        }
        else if (id >= 10)
        {
            Effect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/data/effect/guaibaozha/guai" + id + "baozha", typeof(GameObject)), pos, Quaternion.identity);
        }
        // After parenting, the effect keeps its world position but follows the transform from then
        // on.
        Effect.transform.parent = guaiTransform;
        Vector3 localScale = Effect.transform.localScale;
        // The effect's local x scale is forced to -1. The child then takes the scale passed in by
        // the caller.
        localScale.x = -1f;
        Effect.transform.localScale = localScale;
        Effect.transform.GetChild(0).localScale = GuaiSiWanBaoZhaScale;
        // This lifetime comes from GuaiBaoZha01DestroyTime, which defaults to 2.5 seconds, not
        // from the SiWanBaoZha fields.
        UnityEngine.Object.Destroy(Effect, this.GuaiBaoZha01DestroyTime);
        yield break;
    }

    public virtual IEnumerator ShowBaoZhaEffect(float time, Transform guaiTransform, int id, Vector3 GuaiBaoZhaPos_L, Vector3 GuaiBaoZhaPos_R, Vector3 GuaiBaoZhaScale)
    {
        yield return new WaitForSeconds(time);
        GameObject Effect = null;
        Vector3 pos = guaiTransform.position;
        if (guaiTransform.localScale.x == 1f)
        {
            pos = guaiTransform.position + GuaiBaoZhaPos_L;
        }
        else
        {
            pos = guaiTransform.position + GuaiBaoZhaPos_R;
        }
        // Ids 4, 9 and 14 load the 02 variant; every other id loads the 01 variant.
        if (id == 4 || id == 9 || id == 14)
        {
            Effect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/data/effect/guaisiwangbaozha02", typeof(GameObject)), pos, Quaternion.identity);
        }
        else
        {
            Effect = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc/data/effect/guaisiwangbaozha01", typeof(GameObject)), pos, Quaternion.identity);
        }
        Effect.transform.parent = guaiTransform;
        Effect.transform.GetChild(0).localScale = GuaiBaoZhaScale;
        // Unity appends "(Clone)" to instantiated copies, so this name check tells which variant
        // was spawned and picks the matching lifetime.
        if (Effect.name == "guaisiwangbaozha02(Clone)")
        {
            UnityEngine.Object.Destroy(Effect, this.GuaiSiWanBaoZha02DestroyTime);
        }
        else
        {
            UnityEngine.Object.Destroy(Effect, this.GuaiSiWanBaoZha01DestroyTime);
        }
        yield break;
    }
}
