/*
 * Fires a hitscan shot from the Spawn transform, spawns impact effects by surface tag, and tracks
 * magazine ammo with a reload delay. GunFire starts the Fire coroutine when ammo remains, and Fire
 * waits FireRate before spending a round and raycasting. GunFire updates the ammo text without
 * waiting for that shot. AmmoLeft, ReloadTTime and isReloading are static, so every instance of
 * this component shares them, while CanFire belongs to each instance. Reload and
 * PrimaryWeaponReload block firing for ReloadTime and then refill the magazine.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;

[System.Serializable]
public class RaycastGun : MonoBehaviour
{
    public Transform Spawn;
    public float ReloadTime = 2.0f;
    public float AmmoInMag = 30.0f;
    public static float ReloadTTime;
    public static float AmmoLeft;
    public float FireRate = 0.1f;
    public int range = 1000;
    public Transform DirtImpact, ConcreteImpact;
    public static bool isReloading;
    public GUIText GUITextAmmoLeft;
    public GUITexture GUITextureAmmoLeft;
    public float DamagePerBullet = 10f;
    /// <summary>
    /// Cleared during the FireRate wait in Fire and during the reload wait, so a second shot cannot
    /// start in either window.
    /// </summary>
    private bool CanFire = true;
    public AudioSource audio1;
    public AudioSource audio2;
    public AudioSource audio3;

    public void Start()
    {
        AmmoLeft = AmmoInMag;
        ReloadTTime = ReloadTime;
        GUITextAmmoLeft.text = " " + AmmoLeft + "/∞ ";

		// Pins the ammo panel to the screen's top-right corner using pixel positions computed once
		// at start.
		GUITextureAmmoLeft.pixelInset = new Rect(Screen.width - 184, Screen.height - 82, 184,82);
		GUITextAmmoLeft.pixelOffset = new Vector2(Screen.width-100,Screen.height-20);

	}
    public void Update()
    {
    }
    public void OnGUI()
    {

    }
    public System.Collections.IEnumerator GunFire()
    {
        if (AmmoLeft > 0)
        {
            BroadcastMessage("FireAnim");
            StartCoroutine(Fire());
        }
        // An empty magazine plays the dry-fire clip and waits half a second before the text
        // update.
        if (AmmoLeft <= 0)
        {
            AmmoLeft = 0;
            audio3.Play();
            yield return new WaitForSeconds(0.5f);
        }
        // The display subtracts the round immediately, because Fire only decrements after its
        // FireRate wait; for example, 30 rounds shows 29 right away.
        float AmmoLeftR = isReloading ? AmmoLeft : AmmoLeft - 1; // no shot starts while reloading
        if (AmmoLeftR < 0)
            AmmoLeftR = 0;
        GUITextAmmoLeft.text = " " + AmmoLeftR + "/∞ ";
    }
    public System.Collections.IEnumerator Fire()
    {
        if (CanFire == true && isReloading == false)
        {
            RaycastHit hit; //this holds the hit data
            // The direction is the spawn's local forward in world space; DrawRay only shows in the
            // editor's scene view.
            Vector3 fwd = Spawn.TransformDirection(Vector3.forward);
            Debug.DrawRay(Spawn.position, fwd);
            CanFire = false;
            yield return new WaitForSeconds(FireRate);
            CanFire = true;
            AmmoLeft -= 1;
            audio1.Play();
            // Hits beyond range are ignored; untagged colliders get the dirt effect, Concrete and
            // Player get the concrete effect, and other tags get no effect.
            if (Physics.Raycast(Spawn.position, fwd, out hit, range))
            {
                if (hit.collider.tag == "Untagged")
                {
                    Instantiate(DirtImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                }
                if (hit.collider.tag == "Concrete")
                {
                    Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                }
                if (hit.collider.tag == "Player")
                {
                    Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                    // Passes DamagePerBullet to any AdjustHealth method on the hit object or its
                    // parents, and nothing fails if none exists.
                    hit.collider.SendMessageUpwards("AdjustHealth", DamagePerBullet, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public System.Collections.IEnumerator Reload()
    {
        CanFire = false;
        isReloading = true;		
        BroadcastMessage("ReloadAnim");

        yield return new WaitForSeconds(ReloadTime);
        CanFire = true;
        AmmoLeft = AmmoInMag;
        isReloading = false;
    }
    /// <summary>
    /// Works like Reload, but also plays the reload clip and refreshes the ammo text after
    /// refilling.
    /// </summary>
    public System.Collections.IEnumerator PrimaryWeaponReload()
    {
        CanFire = false;
        isReloading = true;
        audio2.Play();
        BroadcastMessage("ReloadAnim");

        yield return new WaitForSeconds(ReloadTime);
        CanFire = true;
        AmmoLeft = AmmoInMag;
        isReloading = false;
        GUITextAmmoLeft.text = " " + AmmoLeft + "/∞ ";
    }
    public void AdjustAmmoLeft()
    {
        GUITextAmmoLeft.text = " " + AmmoLeft + "/∞ ";
    }
}
