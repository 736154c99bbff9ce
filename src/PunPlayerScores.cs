/*
 * Keeps four integer counters per player (score, shots, damage, items) as entries in a Photon
 * player's custom properties, keyed by the constants on PunPlayerScores. Each counter has a setter
 * that writes a one-entry Hashtable through SetCustomProperties. Its adder reads the current value
 * through the matching getter and writes the sum. Its getter returns 0 when the key is absent.
 * ScoreInit sets all four to 0.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class PunPlayerScores : MonoBehaviour
{
	/// <summary>
	/// Keys under which the extension methods below store each counter; readers and writers must
	/// use the same constant to see the same entry.
	/// </summary>
	public const string PlayerScoreProp = "score";
    public const string PlayerShootProp = "shoot";
    public const string PlayerDamageProp = "damage";
    public const string PlayerItemProp = "item";
}

public static class ScoreExtensions
{
	/// <summary>
	/// Makes four separate SetCustomProperties calls, one per counter, rather than one combined
	/// table.
	/// </summary>
	public static void ScoreInit(this PhotonPlayer player)
	{
		player.SetScore(0);
        player.SetShoot(0);
        player.SetDamage(0);
        player.SetItem(0);
    }

	public static void SetScore(this PhotonPlayer player, int newScore)
	{
		// The table holds only this key, so the player's other custom properties are not part of
		// the update.
		Hashtable score = new Hashtable();
		score[PunPlayerScores.PlayerScoreProp] = newScore;

		player.SetCustomProperties(score);
	}

	/// <summary>
	/// Sends an absolute value, not a delta: with a stored score of 5, AddScore(3) reads 5 and
	/// sends 8; with no score stored, it reads 0 and sends 3.
	/// </summary>
	public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
	{
		int current = player.GetScore();
		current = current + scoreToAddToCurrent;

		Hashtable score = new Hashtable();
		score[PunPlayerScores.PlayerScoreProp] = current;
		player.SetCustomProperties(score);
	}

	public static int GetScore(this PhotonPlayer player)
	{
		object score;
		// A missing key yields 0; a stored value that is not a boxed int makes the cast throw
		// InvalidCastException.
		if (player.CustomProperties.TryGetValue(PunPlayerScores.PlayerScoreProp, out score))
		{
			return (int) score;
		}

		return 0;
    }

    public static void SetShoot(this PhotonPlayer player, int newShoot)
    {
        Hashtable shoot = new Hashtable();
        shoot[PunPlayerScores.PlayerShootProp] = newShoot;

        player.SetCustomProperties(shoot);
    }

    /// <summary>
    /// Same read-then-write as AddScore, on the shoot key.
    /// </summary>
    public static void AddShoot(this PhotonPlayer player, int ShootToAddToCurrent)
    {
        int current = player.GetShoot();
        current = current + ShootToAddToCurrent;

        Hashtable shoot = new Hashtable();
        shoot[PunPlayerScores.PlayerShootProp] = current;
        player.SetCustomProperties(shoot);
    }

    public static int GetShoot(this PhotonPlayer player)
    {
        object shoot;
        if (player.CustomProperties.TryGetValue(PunPlayerScores.PlayerShootProp, out shoot))
        {
            return (int)shoot;
        }

        return 0;
    }

    public static void SetDamage(this PhotonPlayer player, int newDamage)
    {
        Hashtable damage = new Hashtable();
        damage[PunPlayerScores.PlayerDamageProp] = newDamage;

        player.SetCustomProperties(damage);
    }

    /// <summary>
    /// A negative argument lowers the stored damage by that amount.
    /// </summary>
    public static void AddDamage(this PhotonPlayer player, int DamageToAddToCurrent)
    {
        int current = player.GetDamage();
        current = current + DamageToAddToCurrent;

        Hashtable damage = new Hashtable();
        damage[PunPlayerScores.PlayerDamageProp] = current;
        player.SetCustomProperties(damage);
    }

    public static int GetDamage(this PhotonPlayer player)
    {
        object damage;
        if (player.CustomProperties.TryGetValue(PunPlayerScores.PlayerDamageProp, out damage))
        {
            return (int)damage;
        }

        return 0;
    }

    public static void SetItem(this PhotonPlayer player, int newItem)
    {
        Hashtable item = new Hashtable();
        item[PunPlayerScores.PlayerItemProp] = newItem;

        player.SetCustomProperties(item);
    }

    public static void AddItem(this PhotonPlayer player, int ItemToAddToCurrent)
    {
        int current = player.GetItem();
        current = current + ItemToAddToCurrent;

        Hashtable item = new Hashtable();
        item[PunPlayerScores.PlayerItemProp] = current;
        player.SetCustomProperties(item);
    }

    /// <summary>
    /// Like GetScore, returns 0 when no item entry exists.
    /// </summary>
    public static int GetItem(this PhotonPlayer player)
    {
        object item;
        if (player.CustomProperties.TryGetValue(PunPlayerScores.PlayerItemProp, out item))
        {
            return (int)item;
        }

        return 0;
    }
}
