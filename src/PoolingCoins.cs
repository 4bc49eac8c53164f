/*
 * Provides coins from an object pool. GetCoin takes the next pooled coin, resets it with Reinit
 * and returns its GameObject.
 */
using UnityEngine;

public class PoolingCoins : MonoBehaviour
{
    public static PoolingCoins instance;

    public ObjectPool CoinPool;

    // Use this for initialization
	void Awake ()
    {
        instance = this;
	}
	
    public GameObject GetCoin()
    {
        Coin newCoin = CoinPool.GetNext().GetComponent<Coin>();
        newCoin.Reinit();
        return newCoin.gameObject;
    }

}
