using UnityEngine;

/*	A Timekeeper sets a start time and waits for a duration (scale) to expire
	Use
	Timekeeper timer = new Timekeeper(1.0f);
	to initialize a timekeeper for 1 second, for example
	
	then create:
	
	void Update(){
		if(timer.up){
			//do stuff
		}
	}


*/
public struct Timekeeper {
	public float startTime;
	public float scale;
	
	public Timekeeper(float scale)
	{
		// Uses Time.time, so timing follows scaled game time and stalls while Time.timeScale is
		// zero.
		startTime = Time.time;
		this.scale = scale;
	}
	
	public float elapsed{
		//read only. will start counting once the Timekeeper struct is created
		get { 
			return Time.time - startTime;
		}
	}
	
	public float normalized{
		//0  - 1 based on scale
		get { 
     		// Not clamped: it exceeds 1 after the duration ends, and a scale of zero gives
     		// infinity or NaN.
     		return (Time.time - startTime) / scale;
		}
	}
	
	public bool up{
		//to see if the timer has expired. 
		get { 
     		// Strictly greater, so the timer is not up at exactly the duration.
     		if(Time.time - startTime > scale)
				return true;
			else
				return false;
		}
	}
	
	public void Reset() {
		//sets the start time to now. 
		startTime = Time.time;
	}

	//sometimes timekeeper needs to be initialized externally before its
	//usual time to start, and there are situations in which it's better
	//to test elapsed time than reset it. 
	
	public void Restart_With_Specified_Elapsed_Time(float desiredTime){
		// Moves the start back so elapsed reads desiredTime right away; a value above scale makes
		// up true at once.
		startTime = Time.time - desiredTime;
	}
	
}
