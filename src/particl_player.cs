/*
 * Runs a fixed pool of particl entries and draws them each frame by replacing a Unity
 * ParticleSystem's particle set. add_particle claims an entry and takes lifespan and size from the
 * optional particl_profile; Update, while on, expires entries, moves and fades them via
 * apply_profile, copies them to the system, then ages them.
 */
using UnityEngine;

public class particl_player : MonoBehaviour {


	particl[] p;
	float screen_z_addition;

	public ParticleSystem particleSystem;
	public particl_profile profile;

	public int active_count;
	public int pool_size = 20;

	public bool on = true;

	void Awake()
	{
		generate_pool (pool_size);
	}

	void Update()
	{
		if (on)
		{
			render_particles ();
		}
	}

	void render_particles()
	{
		// This also deactivates expired entries. Afterwards a particle is active exactly when its
		// life is above zero, so the loop below fills exactly active_count slots.
		// With none left the system is still handed the empty set, so expired particles leave it.
		active_count = count_active_particles ();

		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[active_count];
		int index = 0;

		bool has_profile = false;
		if (profile!=null)
			has_profile = true;

		for (int i=0; i<p.Length; i++)
		{
			if (p[i].active)
			{
				if (has_profile)
				apply_profile(p[i]);
				
				particles[index].size = p[i].size;
				particles[index].color = p[i].color;
				particles[index].position = p[i].position;
				
				// Long system lifetimes keep Unity from expiring particles between frames; removal
				// happens only by leaving them out of the next SetParticles call.
				particles[index].lifetime = 800f;
				particles[index].startLifetime = 900f;
				
				// Aged after copying, so a particle reaching zero life is still drawn this frame
				// and dropped on the next count.
				p[i].life -= Time.deltaTime;
				p[i].time_active += Time.deltaTime;
							
				index ++;
			}
		}
		particleSystem.SetParticles(particles, particles.Length);
	}

	int count_active_particles()
	{
		int count = 0;
		for (int i=0; i<p.Length; i++)
		{
			if (p[i].life > 0f)
			{
				count ++;
			}
			else if (p[i].active)
			{
				p[i].active = false;
			}
		}
		return count;
	}

	public void add_particle(Vector3 position)
	{
		int index = get_first_inactive_i ();
		p[index].position = new Vector3 (position.x, position.y, position.z + screen_z_addition);
		if (profile!=null)
		{
			p[index].life = profile.lifespan;
			p[index].size = profile.size;
		}
		p[index].color = Color.white;
		p[index].active = true;
		p[index].time_active = 0f;
	}

	public int get_first_inactive_i()
	{
		for (int i=0; i<p.Length; i++)
		{
			if (!p[i].active)
				return i;
		}
		// When every entry is active the last is overwritten; a pool_size of 0 gives -1 and
		// add_particle throws.
		return p.Length-1;
	}


	void generate_pool(int size)
	{
		p = new particl[size];
		for (int i=0; i<p.Length; i++)
		{
			p[i] = new particl();
		}
	}

	public void apply_profile(particl prt)
	{
		bool change_alpha = false;
		float alpha = prt.color.a;
		prt.position += profile.velocity * Time.deltaTime;
		if (profile.override_z)
			prt.position = new Vector3(prt.position.x, prt.position.y, profile.z_value);

		if (prt.time_active > profile.alpha_adjust_delay)
		{
			change_alpha = true;
			alpha += profile.alpha_adjust * Time.deltaTime;
		}

		if (prt.time_active > profile.size_adjust_delay)
		{
			prt.size += profile.size_adjust*Time.deltaTime;
		}
		// The fade-in overrides alpha_adjust: with time_until_alpha 0.5 and profile alpha 1, a
		// particle 0.25 s old gets alpha 0.5.
		if (profile.use_time_until_alpha && prt.time_active < profile.time_until_alpha)
		{
			change_alpha = true;
			float lerp_alpha = prt.time_active / profile.time_until_alpha;
			alpha = Mathf.Lerp (0f, profile.alpha, lerp_alpha);
		}
		
		if (change_alpha)
		{
			Color c = new Color(prt.color.r, prt.color.g, prt.color.b, alpha);
			prt.color = c;
		}
	}

}
