/*
 * PID controllers that take an error value and a time step and return a control output. Both
 * implement IPid. PID keeps an unbounded integral and its last output, which can be read through
 * an implicit float conversion. PIDclamp bounds the output to ±clamp; whenever an update hits that
 * bound, it rolls the integral back to its value before the step. PIDclamp also keeps editable
 * copies of its gains for Unity IMGUI debug panels, which take effect only through Reinitialize,
 * and it converts its gains and bound to and from a '#'-separated string.
 */
using System;
using UnityEngine;

using Math = System.Math;

namespace Brametro {
	interface IPid
	{
		float KP {get;}
		float KI {get;}
		float KD {get;}
		float Update(float v, float dt);
	}

	class PID : IPid {

		float kp;
		public float KP { get { return kp; } }
		float ki;
		public float KI { get { return ki; } }
		float kd;
		public float KD { get { return kd; } }
		float e0;
		float e1;
		float m_ControlValue = 0f;
		float e2 = 0f;
		float i = 0f;

		public PID(float kp, float ki, float kd)
		{
			this.kp = kp;
			this.ki = ki;
			this.kd = kd;
		}
		
		/// <summary>
		/// Only the gains change here; the accumulated integral and the stored errors carry over
		/// into the next Update.
		/// </summary>
		public void Reinitialize(float kp, float ki, float kd)
		{
			this.kp = kp;
			this.ki = ki;
			this.kd = kd;
		}
		
		public float Update(float v, float dt)
		{
			// Returns -1 without touching any state, so the implicit conversion still yields the
			// previous output.
			if (dt <= 0)
				return -1; // as the derivative will blow if dt happens trough 0
			// e0 starts at 0, so the first derivative compares against zero. Example with kp=2,
			// ki=0.5, kd=0.1 and a first call Update(1, 0.5): p=2, i=0.5, d=0.1*(1-0)/0.5=0.2,
			// giving an output of 2+0.25+0.2=2.45.
			e1 = e0;
			e0 = v;
			float p = kp * (e0);
			i += e0 * dt;
			float d = kd * ((e0 - e1) / dt);
			return m_ControlValue = p + (ki * i) + d;
		}

		public static implicit operator float(PID v) { return v.m_ControlValue; }
	}

	class PIDclamp : IPid
	{
		float kp;
		public float KP { get { return kp; } }
		float ki;
		public float KI { get { return ki; } }
		float kd;
		public float KD { get { return kd; } }
		// debug print fields
		public float kpT;
		/// <summary>
		/// kpT, kiT and kdT hold the gains as edited in the debug GUI; they become the working
		/// gains only when Reinitialize is called with them.
		/// </summary>
		public float kiT;
		public float kdT;
		float clamp;
		
		float output = 0f;
		float integral;
		float previous_integral;
		float previous_error;
		float previous_output; 
		public string name;
		float pre = 0f;
		
		public PIDclamp(string name, float kp, float ki, float kd, float clamp=1f)
		{
			this.kp = kp;
			this.ki = ki;
			this.kd = kd;
			kpT = kp; kiT = ki; kdT = kd;
			this.clamp = clamp;
			this.name = name;
		}
		
		/// <summary>
		/// Also zeroes the integral and the previous error, so the next derivative is taken against
		/// 0; ReinitializePIDsOnly swaps the gains and keeps that state.
		/// </summary>
		public void Reinitialize(float kp, float ki, float kd)
		{
			ReinitializePIDsOnly(kp, ki, kd);
			integral = 0;
			previous_error = 0;
		}
		
		public void ReinitializePIDsOnly(float kp, float ki, float kd)
		{
			this.kp = kp;
			this.ki = ki;
			this.kd = kd;
			kpT = kp; kiT = ki; kdT = kd;
		}
		
		public void Reinitialize(string name, float kp, float ki, float kd)
		{
			this.name = name;
			Reinitialize(kp, ki, kd);
		}
		
		public void Clamp(float clamp)
		{
			this.clamp = clamp;
		}
		
		/// <summary>
		/// This integral does not sum error*dt. While |error| &lt; clampI, it moves by
		/// 0.005/dampFactor in the direction of the error, with a zero error counting as positive,
		/// and it is then bounded to ±4*clampI.
		/// </summary>
		public float UpdatePD(float error, float dt, float clampI)
		{
			previous_integral = integral;
			previous_output = output;

			float derivative = ((error - previous_error) / dt);
			
			float sign = Math.Sign(error == 0f ? 1f : error);

			// dampFactor is derivative²+0.5, kept within 0.5..1000, so a fast-changing error slows
			// accumulation. Example: error 0.2 with derivative 1 gives dampFactor 1.5 and a step
			// of about 0.0033; with derivative 0 the step is 0.01.
			float dampFactor = Mathf.Clamp((Math.Abs(derivative * derivative)) + 0.5f, 0.5f, 1000f);
			
			if (Math.Abs(error) < clampI)
				integral += Mathf.Clamp(0.005f / (sign * dampFactor), -0.1f, 0.1f);
			integral = Mathf.Clamp(integral, -clampI * 4f, clampI * 4f);
			
			previous_error = error;
			
			output = (kp * error) + (ki * integral) + (kd * derivative);
			
			pre = Time.time;
			
			// The comparisons are strict, so an output exactly equal to ±clamp also takes the
			// anti-windup branch. The integral returns to its value from before this call, while
			// previous_error keeps the new error.
			if (output > -clamp && output < clamp)
			{
				return output;
			}
			else
			{
				// anti windup
				integral = previous_integral;
				// clamp
				output = Mathf.Clamp(output, -clamp, clamp);
				return output;
			}
		}

		/// <summary>
		/// Conventional form: the integral accumulates error*dt and the derivative uses the error
		/// from the previous call (0 after Reinitialize), with the same rollback and clamping as
		/// UpdatePD.
		/// </summary>
		public float Update(float error, float dt)
		{
			// store previous values
			previous_integral = integral;
			previous_output = output;

			integral += (error * dt);
			float derivative = ((error - previous_error) / dt);
			previous_error = error;
			
			output = (kp * error) + (ki * integral) + (kd * derivative);
			
			if (output > -clamp && output < clamp)
			{
				return output;
			}
			else
			{
				// anti windup
				integral = previous_integral;
				// clamp
				output = Mathf.Clamp(output, -clamp, clamp);
				return output;
			}
		}

		public static implicit operator float(PIDclamp v) { return v.output; }

		public void DebugGui(string title)
		{
			UnityEngine.GUILayout.Label(title);
			GUILayout.BeginHorizontal(Util.Space_Compact);
			float parsed;
			// Each field shows an edited gain with six decimals. Only text that parses after line
			// breaks are removed replaces that gain, and nothing reaches the working gains until
			// the button calls Reinitialize, which also clears the integral.
			if (float.TryParse(GUILayout.TextField(kpT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) kpT = parsed;
			if (float.TryParse(GUILayout.TextField(kiT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) kiT = parsed;
			if (float.TryParse(GUILayout.TextField(kdT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) kdT = parsed;
			GUILayout.EndHorizontal();
			
			if (GUILayout.Button("Reinitialize"))
				Reinitialize(kpT, kiT, kdT);
		}

		public void DebugGui2(string title, out float p, out float i, out float d)
		{
			UnityEngine.GUILayout.Label(title);
			GUILayout.BeginHorizontal(Util.Space_Compact);
			float parsed;
			// Hands the edited values back through the out parameters without applying them to the
			// controller.
			p = kpT = float.TryParse(GUILayout.TextField(kpT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed) ? parsed : kpT;
			i = kiT = float.TryParse(GUILayout.TextField(kiT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed) ? parsed : kiT;
			d = kdT = float.TryParse(GUILayout.TextField(kdT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed) ? parsed : kdT;
			GUILayout.EndHorizontal();
		}

		/// <summary>
		/// Shows one label and one row of fields per controller. A single Reinitialize button
		/// applies every controller's edited gains and resets its state, and Save calls
		/// LazorGlobals.SaveConfig.
		/// </summary>
		public static void DebugGuiPanel(params PIDclamp[] pids)
		{
			GUILayout.BeginVertical();
			float parsed;
			foreach (PIDclamp pid in pids)
			{
				UnityEngine.GUILayout.Label(pid.name);
				
				GUILayout.BeginHorizontal(Util.Space_Compact);
				if (float.TryParse(GUILayout.TextField(pid.kpT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) pid.kpT = parsed;
				if (float.TryParse(GUILayout.TextField(pid.kiT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) pid.kiT = parsed;
				if (float.TryParse(GUILayout.TextField(pid.kdT.ToString("f6"), GUILayout.Width(63)).Replace("\n", "").Replace("\r", ""), out parsed)) pid.kdT = parsed;
				GUILayout.EndHorizontal();
			}

			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("Reinitialize"))
				foreach (PIDclamp pid in pids)
					pid.Reinitialize(pid.kpT, pid.kiT, pid.kdT);
			if (GUILayout.Button("Save"))
				LazorGlobals.SaveConfig();
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();
		}

		/// <summary>
		/// Example: name "roll" with kp 0.5, ki 0.01, kd 0.2 and clamp 1 gives
		/// "roll#0.5#0.01#0.2#1". The integral, errors and output are not stored, so Parse yields a
		/// controller in its initial state.
		/// </summary>
		public override string ToString() { return name + "#" + kp.ToString() + "#" + ki.ToString() + "#" + kd.ToString() + "#" + clamp.ToString(); }
		public static PIDclamp Parse(string s)
		{
			var vals = s.Split('#');
			return new PIDclamp(vals[0], float.Parse(vals[1]), float.Parse(vals[2]), float.Parse(vals[3]), float.Parse(vals[4]));
		}
	}
}
