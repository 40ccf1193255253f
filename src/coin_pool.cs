/*
 * Creates a fixed number of coins at Start, each wrapping an instance of coin_source parented
 * under this object, and hands out coins not marked used. Callers set the used flag themselves;
 * the pool only reads it.
 */
using UnityEngine;

public class coin_pool : MonoBehaviour {
	public GameObject coin_source;
	public int coin_pool_size = 10;
	public coin[] pool;
	public bool pool_created;
	public ParticleSystem test_particle;
	public Mesh coin_mesh_lower;
	public Mesh coin_mesh_higher;
// Use this for initialization
void  Start (){
	create_pool();
}

// Update is called once per frame
void  Update (){
	if(pool_created){
	}
}

public void  create_pool (){
	pool = new coin[coin_pool_size];
	for (int i = 0; i < coin_pool_size; i++) {
		pool[i] = new coin();
		pool[i].mesh = Instantiate(coin_source) as GameObject;
		pool[i].mesh_filter = pool[i].mesh.GetComponent<MeshFilter>();
		pool[i].mesh.transform.parent = transform;
		
	}
	pool_created = true;
}

/// <summary>
/// positions may be no longer than the pool, since pool[i] is read for each position.
/// </summary>
public void move_coins_to_positions (Vector3[] positions){
	for (int i = 0; i < positions.Length; i++) {
		pool[i].mesh.transform.position = positions[i];
	}
	
}

public void move_coins_particle_positionTEST (){
	

	
	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[test_particle.particleCount];
	
	test_particle.GetParticles(particles);
	
	for (int i = 0; i < test_particle.particleCount; i++) {
		pool[i].mesh.transform.position = particles[i].position;
		
	}
	
	
}

/// <summary>
/// Scans the pool in order and stops once count free coins are gathered, so fewer come back when
/// the pool runs short; count 0 gives an empty array.
/// </summary>
public coin[] request_coins(int count){
	
	System.Collections.Generic.List<coin> coins = new System.Collections.Generic.List<coin>();
	
	
	for (int i = 0; i < pool.Length; i++) {
		if(coins.Count >= count){
			break;
		}
		if(!pool[i].used){
			coins.Add(pool[i]);
		}
	}
	if(Debug.isDebugBuild){
		Debug.Log("Coins Requested " + count + " got " + coins.Count);
	}
	return coins.ToArray();
}
}
