/*
 * Fires a hitscan shot from Spawn along its forward axis and reacts to the tag of the collider it
 * hits with impact effects, health damage and mission counters kept in PlayerPrefs. GunFire starts
 * the Fire coroutine, which blocks further shots for FireRate seconds and only then decrements the
 * ammo. The reload coroutines block firing for ReloadTime and then refill the magazine. AmmoLeft,
 * ReloadTTime and isReloading are static, so every instance shares one ammo count and one reload
 * flag.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RaycastGunSecondary : MonoBehaviour
	{
	public Transform Spawn;
	public float ReloadTime = 2;
	public float AmmoInMag = 30;
	public float FireRate = 0.1f;
	public int range = 1000;
	public Transform DirtImpact;
	public Transform ConcreteImpact;
	public Transform ExploisonImpact;
	public GUIText GUITextAmmoLeft;
	public GUITexture GUITextureAmmoLeft;
	public float DamagePerBullet = 10;
	public AudioSource audio1;
	public AudioSource audio2;
	public AudioSource audio3;
	[NonSerialized]
	public static float ReloadTTime;
	[NonSerialized]
	public static float AmmoLeft;
	private bool CanFire = true;
	[NonSerialized]
	public static bool isReloading;
	private GameObject Player;


	public virtual void Start ()
		{
		AmmoLeft= AmmoInMag;
		ReloadTTime = ReloadTime;
		GUITextAmmoLeft.text = " " + AmmoLeft  + "/∞ ";
		// Both positions follow the current screen size; on a 1920 by 1080 screen the inset starts
		// at (1736, 998) with a size of 184 by 82.
		GUITextureAmmoLeft.pixelInset = new Rect(Screen.width - 184,Screen.height - 82,184,82);
		GUITextAmmoLeft.pixelOffset = new Vector2(Screen.width - 100, Screen.height - 20);
		// Player is the receiver of the mission-over messages sent from Fire.
		Player = GameObject.Find("First Person Controller");
		}


	public virtual void Update ()
		{
		}


	public virtual void OnGUI ()
		{
		}


	public virtual void GunFire ()
		{
		// Fire runs up to its first yield at once, but its ammo decrement comes only after
		// FireRate, so the label below shows AmmoLeft minus one in advance: with 30 left it reads
		// " 29/∞ ".
		if(AmmoLeft > 0)  
			{ 
			StartCoroutine(Fire());
			} 			
		// An empty magazine clamps the count at zero and plays the empty sound.
		if(AmmoLeft <= 0)
			{
			AmmoLeft = 0;
			audio3.Play();
			}			
		float AmmoLeftR = isReloading ? AmmoLeft : AmmoLeft - 1; // no shot starts while reloading
		if (AmmoLeftR < 0)
			AmmoLeftR = 0;
		GUITextAmmoLeft.text = " " + (AmmoLeftR) + "/∞ ";
		}


	public virtual IEnumerator Fire ()
		{
		// A shot still in its FireRate wait leaves CanFire false, so an overlapping call does
		// nothing here.
		if(CanFire && !isReloading)
			{		
			RaycastHit hit = new RaycastHit();
			Vector3 fwd =  Spawn.TransformDirection(Vector3.forward);
			Debug.DrawRay(Spawn.position, fwd);
			audio1.Play();
			if(Physics.Raycast(Spawn.position, fwd, out hit, range))
				{
				// Tags other than the five checked here spawn no impact and deal no damage.
				if(hit.collider.tag == "Untagged")
					{
					UnityEngine.Object.Instantiate(DirtImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
					}
				else
					{
					if(hit.collider.tag == "Concrete")
						{
						UnityEngine.Object.Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
						}
					else
						{
						if(hit.collider.tag == "Player")
							{
							UnityEngine.Object.Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
							hit.collider.SendMessageUpwards("AdjustHealth", DamagePerBullet, SendMessageOptions.DontRequireReceiver);
							}
						else
							{
							if(hit.collider.tag == "Snipers")
								{
								UnityEngine.Object.Instantiate(ConcreteImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
								hit.collider.SendMessageUpwards("AdjustHealth", DamagePerBullet, SendMessageOptions.DontRequireReceiver);
								// The counter is stored in PlayerPrefs, so it adds up across
								// sessions unless something else resets it; on the fifth sniper
								// FirstMissionOver is sent.
								PlayerPrefs.SetInt("SnipersKilled", PlayerPrefs.GetInt("SnipersKilled") + 1);
								hit.collider.tag = "Untagged"; // a sniper counts once
								if(PlayerPrefs.GetInt("SnipersKilled") == 5)
									{
									Player.SendMessageUpwards("FirstMissionOver", SendMessageOptions.DontRequireReceiver);
									}
								}
							else
								{
								if(hit.collider.tag == "FuelTank")
									{
									UnityEngine.Object.Instantiate(ExploisonImpact, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
									hit.collider.tag = "Untagged"; // a blown tank counts once
									// Each named truck adds one to the FuelTank counter and is
									// destroyed two seconds later; when the counter reaches 2,
									// SecondMissionOver is sent.
									if(hit.collider.gameObject.transform.parent.name == "LoadedTruck1")
										{
										UnityEngine.Object.Destroy(GameObject.Find("LoadedTruck1"), 2);
										PlayerPrefs.SetInt("FuelTank", PlayerPrefs.GetInt("FuelTank") + 1);
										}
									if(hit.collider.gameObject.transform.parent.name == "LoadedTruck2")
										{
										UnityEngine.Object.Destroy(GameObject.Find("LoadedTruck2"), 2);
										PlayerPrefs.SetInt("FuelTank", PlayerPrefs.GetInt("FuelTank") + 1);
										}
									if (PlayerPrefs.GetInt("FuelTank") == 2)
										{
										Player.SendMessageUpwards("SecondMissionOver", SendMessageOptions.DontRequireReceiver);
										}
									}
								}
							}
						}			
					}
				}		
			CanFire = false;		
			BroadcastMessage("FireMagAnim");
			yield return new WaitForSeconds(FireRate);
			CanFire = true;			
			AmmoLeft -= 1;
			}
		}


	public virtual IEnumerator Reload ()
		{
		// Reload does not update the label; AdjustAmmoLeft can bring the text back in line
		// afterwards.
		CanFire = false;
		isReloading = true;
		BroadcastMessage("ReloadAnim");
		yield return new WaitForSeconds(ReloadTime);
		CanFire = true;
		AmmoLeft = AmmoInMag;
		isReloading = false;
		}


	/// <summary>
	/// Runs the same cycle as Reload, but also plays audio2, runs ReloadMagAnim on the
	/// GunAnimations of the GunMeshSniper child and refreshes the label.
	/// </summary>
	public virtual IEnumerator SecondaryWeaponReload ()
		{
		CanFire = false;
		isReloading = true;
		audio2.Play();
		((GunAnimations)transform.Find("GunMeshSniper").GetComponent(typeof(GunAnimations))).ReloadMagAnim();
		yield return new WaitForSeconds(ReloadTime);
		CanFire = true;
		AmmoLeft = AmmoInMag;
		isReloading = false;
		GUITextAmmoLeft.text = " " + AmmoLeft + "/∞ ";
		}
	public virtual void AdjustAmmoLeft ()
		{
		GUITextAmmoLeft.text = " " + AmmoLeft + "/∞ ";
		}


	public virtual void Main ()
		{
		}
	}
