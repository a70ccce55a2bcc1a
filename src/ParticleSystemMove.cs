/*
 * Flies each particle, once it is older than stopTime, along a quadratic Bezier curve from its
 * position at that moment to the target, through a random control point. When any particle
 * finishes its curve, the sound at audioIndex restarts every playAudioDeltaTime until the system
 * stops. Stopping also clears the recorded curves.
 */
using UnityEngine;

public class ParticleSystemMove : MonoBehaviour
{
	private ParticleSystem par;
	private ParticleSystem.Particle[] arrPar;
	private int arrCount;
	public Transform target;
	public float speed = 0.1f;
	public float stopTime = 0.2f;

	public float BezierParam = 2f;
	Vector3[] p0 = new Vector3[50];
	Vector3[] p1 = new Vector3[50];
	Vector3 p2 = Vector3.zero;
	private int top = 0;
	private int audioIndex;
	private bool startPlayAudio;

	private float lastPlayAudioTime;

	public float playAudioDeltaTime = 0.08f;

	private void Awake()
	{
		par = GetComponent<ParticleSystem>();
		arrPar = new ParticleSystem.Particle[par.main.maxParticles];
		p0 = new Vector3[arrPar.Length];
		p1 = new Vector3[arrPar.Length];
	}

	void Update()
	{
		if (par && par.isPlaying && target)
		{
			arrCount = par.GetParticles(arrPar);
			int tmpI = 0;
			for (int i = 0; i < arrCount; i++)
			{
				// Particles older than stopTime are counted in array order, and whenever that
				// count passes top the current particle's position becomes its start point p0.
				// This relies on earlier particles keeping their slots.
				if (arrPar[i].startLifetime - arrPar[i].remainingLifetime > stopTime)
				{
					if (tmpI >= top)
					{
						p0[top] = arrPar[i].position;
						GenerateP1(top);
						top++;
					}
					tmpI++;
				}
			}
			tmpI = 0;
			for (int i = 0; i < arrCount; i++)
			{
				if (arrPar[i].startLifetime - arrPar[i].remainingLifetime > stopTime)
				{
					// An age of stopTime maps to 0 and death maps to 1; e.g. lifetime 2, stopTime
					// 0.2 and remaining 0.9 give 1 - 0.9/1.8 = 0.5, which is then scaled by speed.
					float t = 1 - arrPar[i].remainingLifetime / (arrPar[i].startLifetime - stopTime);
					t = t * speed;
					if (t >= 1)
					{
						startPlayAudio = true;
					}
					t = Mathf.Clamp01(t);
					arrPar[i].position =
						(1 - t) * (1 - t) * p0[tmpI] + 2 * (1 - t) * t * p1[tmpI] + t * t * p2;
					tmpI++;
				}
			}
			par.SetParticles(arrPar, arrCount);
		}
		if (par && !par.isPlaying)
		{
			startPlayAudio = false;
			top = 0;
		}

		if (startPlayAudio)
		{
			if (Time.time - lastPlayAudioTime > playAudioDeltaTime)
			{
				lastPlayAudioTime = Time.time;
				AudioManager.Instance.StopSound(audioIndex);
				AudioManager.Instance.PlaySound(audioIndex);
			}
		}
	}

	/// <summary>
	/// Each axis is drawn between the target and a point past p0, moved further from the target by
	/// (p0-p2)/BezierParam; e.g. BezierParam 2, p0.x 3 and p2.x 0 give the range 0 to 4.5 after the
	/// additive swap.
	/// </summary>
	private void GenerateP1(int index)
	{
		//x
		float min = p0[index].x * (BezierParam + 1f) / BezierParam - p2.x / BezierParam;
		float max = p2.x; 
		if(min > max)
		{
			min +=max;
			max = min-max;
			min -= max;
		}
		p1[index].x = Random.Range(min, max);
		
		//y
		min =p0[index].y * (BezierParam + 1f) / BezierParam - p2.y / BezierParam;
		max = p2.y;
		if(min > max)
		{
			min +=max;
			max = min-max;
			min -= max;
		}
		p1[index].y = Random.Range(min, max);
		
		//z
		min = p0[index].z * (BezierParam + 1f) / BezierParam - p2.z / BezierParam;
		max = p2.z;
		if(min > max)
		{
			min +=max;
			max = min-max;
			min -= max;
		}
		p1[index].z = Random.Range(min, max);
	}

	public void Play(Transform startTrans, Transform endTrans, int audioIndex)
	{
		if (startTrans == null || endTrans == null)
		{
			return;
		}
		target = endTrans;
		this.audioIndex = audioIndex;
		transform.position = startTrans.position;
		var main = par.main;
		// Simulating in the target's space puts the target at the origin, which is why p2 stays at
		// zero.
		main.simulationSpace = ParticleSystemSimulationSpace.Custom;
		main.customSimulationSpace = target;
		lastPlayAudioTime = -1;
		par.Play();
		startPlayAudio = false;
	}
}
