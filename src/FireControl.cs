using UnityEngine;

/// <summary>
/// Combat state of one ship (player, remote or bot): armour, energy, hit and shot counts and the
/// mounted gun.
/// </summary>
public class FireControl : Photon.MonoBehaviour
{
	public int hits;
	public int shots;
	public int hitPoints;
	public int hitPointsLimit;
	public int cage;
	public int cageLimit;
	public int aiIndex;
	
	public bool fireUnlocked;
	
	public GameObject explosionPrefab;
	public GameObject shell;
	
	public GunFire activeGun;
	
	public void Fire()
	{
		throw new System.NotImplementedException("issue 8");
	}
	
	public void Hit(string attackerName)
	{
		throw new System.NotImplementedException("issue 8");
	}
	
	public void Hit(PhotonView shipView, string playerName)
	{
		throw new System.NotImplementedException("issue 8");
	}
	
	public void ReloadWeapon()
	{
		throw new System.NotImplementedException("issue 8");
	}
	
	public void reinitLives(int num)
	{
		throw new System.NotImplementedException("issue 8");
	}
	
	public void renderDamage(int hitPoints)
	{
		throw new System.NotImplementedException("issue 8");
	}
}
