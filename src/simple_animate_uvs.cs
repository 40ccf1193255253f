/*
 * Scrolls a texture on an object in one of two ways. In uv mode the mesh UVs are rebuilt each
 * frame from a saved copy of the originals plus an accumulated offset. In material mode the
 * renderer material's _MainTex offset is set from elapsed time. Start defaults the target to this
 * object and captures its mesh, its original UVs and, for material mode, its renderer.
 */
using UnityEngine;

public class simple_animate_uvs : MonoBehaviour {
	
	public enum mode {
		uv, material
	}
	public mode current_mode;

	public bool u;
    public bool v;

    public float u_shift;
    public float v_shift;

    public bool on = true;

    public Vector2 current_offset = Vector2.zero;
    public GameObject targetGameObject;
    
    public Vector2[] original_uvs;
    public Mesh mesh;
    
    public Renderer renderer;

    void Start()
    {
        if(!targetGameObject) targetGameObject = gameObject;
        
        mesh = targetGameObject.GetComponent<MeshFilter>().mesh;
        // Flags the mesh for frequent updates, since uv mode replaces its UVs every frame.
        mesh.MarkDynamic();
        original_uvs = mesh.uv;
        
        if(current_mode == mode.material) {
        	renderer = targetGameObject.renderer;
        }
    }

    void Update()
    {
        if(on)
        apply();
    }

    public void apply()
    {
        if(on ){
	        if(current_mode == mode.uv) {
		        float new_u;
		        float new_v;
		        // The offset grows by shift times frame time, so u_shift is in UV units per
		        // second; 0.5 at 60 fps adds about 0.0083 per frame.
		        new_u = u_shift * Time.deltaTime;
		        new_v = v_shift * Time.deltaTime;
		        Vector2 new_amount = new Vector2(new_u, new_v);
		        current_offset += new_amount;
		        current_offset = trim_offset(current_offset);
		        
		        apply_uv_shift_off_of_original(mesh, current_offset);
	        } else if(current_mode == mode.material) {
	        	float new_u;
		        float new_v;
		        // Material mode uses absolute Time.time rather than an accumulated sum, and its
		        // offset is never trimmed.
		        new_u = u_shift * Time.time;
		        new_v = v_shift * Time.time;
		        Vector2 new_offset = new Vector2(new_u, new_v);
		        renderer.material.SetTextureOffset ("_MainTex", new_offset);
	        }
	     }
    }

    public void update_anim_uv_shift(Mesh mesh, Vector2 amount)
    {
        Vector2[] uvs = mesh.uv;

        for (int i = 0; i < uvs.Length; i++)
        {
            // Adds to whatever UVs the mesh currently holds, so repeated calls accumulate, unlike
            // apply_uv_shift_off_of_original.
            uvs[i] += amount;
           
        }

        mesh.uv = uvs;
    }
    
    public void apply_uv_shift_off_of_original(Mesh mesh, Vector2 amount)
    {
    	// Rebuilding from original_uvs each call stops rounding error from piling up; the new
    	// array starts zeroed, so += acts as plain assignment.
    	Vector2[] uvs = new Vector2[original_uvs.Length];

        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] += original_uvs[i] + amount;
           
        }

        mesh.uv = uvs;
    }
    
    public Vector2 trim_offset(Vector2 o) {
        float x = o.x;
        float y = o.y;

    	// Each axis moves back by at most 1 per call: x 1.02 becomes 0.02, while x 2.5 only
    	// becomes 1.5.
    	if(x>1) {
    		x--;
    	}
    	if(x<-1) {
    		x++;
    	}
    	
    	if(y>1) {
    		y--;
    	}
    	if(y<-1) {
    		y++;
    	}
    	return new Vector2(x, y);
    } 
}
