/*
 * Fires one shotgun shot: ShowMuzzleFlash spawns a flash prefab from Resources at gunPos, mirrors
 * it, removes it after 0.6 s and calls Reload. Reload plays a clip picked by time scale, then
 * starts a coroutine that launches a pooled bullet and returns it two seconds later. Start must
 * run first to cache the pool and transform.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class ShotGunScript : MonoBehaviour
{
    public Transform gunPos;
    public Transform bulletPos;

    [HideInInspector]
    public Transform thisTransform;

    public SkeletonAnimation skeletonAnimation;

    GamePool gamePool;
    public string GunFlashName;
    AudioSource audioSource;
    public AudioClip reloadAudio;

    public AudioClip reloadAudioSlow;
    public float Width;
    public float Height;

    public ShotGunScript()
    {
        GunFlashName = "laifuqianMuzzleFlash";
        Width = 0.5f;
        Height = 0.5f;
    }

    public virtual void Start()
    {
        // Find returns null when no object named "Pool" exists, so this line then throws.
        gamePool = (GamePool) GameObject.Find("Pool").GetComponent(typeof(GamePool));
        thisTransform = transform;
        audioSource = audio;
    }

    public virtual void ShowMuzzleFlash(Transform transform)
    {
        GameObject puffGO = (GameObject) Instantiate(Resources.Load("Gun/MuzzleFlash/" + GunFlashName, typeof(GameObject)), gunPos.position, Quaternion.identity);
        puffGO.transform.parent = transform.parent;
        var localScale = puffGO.transform.localScale;
        // Forces x scale to -1 whatever the prefab's own scale, flipping the flash.
        localScale.x = -1;
        puffGO.transform.localScale = localScale;
        Reload();
        Destroy(puffGO, 0.6f);
    }

    public virtual void Reload()
    {
        // A slowed game, such as timeScale 0.5, gets the slow clip.
        if (Time.timeScale >= 1)
            audioSource.PlayOneShot(reloadAudio);
        else
            audioSource.PlayOneShot(reloadAudioSlow);
        StartCoroutine(CreateShotgunBullet());
    }

    public virtual IEnumerator CreateShotgunBullet()
    {
        GameObject bullet = gamePool.InitializeShotgunBullet(bulletPos.position);
        // Horizontal push is 5 to 10 times the parent's x scale, so a parent scale of -1 sends the
        // bullet left. The integer Range gives -5 to 4.
        bullet.rigidbody.AddForceAtPosition(new Vector3(UnityEngine.Random.Range(5f, 10f) * thisTransform.parent.localScale.x, UnityEngine.Random.Range(10f, 15f), 0), new Vector3(bulletPos.position.x + UnityEngine.Random.Range(-5, 5), 0, 0));
        // WaitForSeconds counts scaled time, so slow motion keeps the bullet out longer.
        yield return new WaitForSeconds(2f);
        gamePool.KillShotgunBullet(bullet);
    }
}
