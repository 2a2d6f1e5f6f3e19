namespace Brametro
{
	// A switch that remembers its last turn: In() is true once after it turned on, Out() once after it turned off.
	struct DoubleSwitch
	{
		bool value;
		bool turnedOn;
		bool turnedOff;

		public bool set
		{
			set
			{
				if (value && !this.value) { turnedOn = true; turnedOff = false; }
				else if (!value && this.value) { turnedOff = true; turnedOn = false; }
				this.value = value;
			}
		}

		public bool In()
		{
			bool r = turnedOn;
			turnedOn = false;
			return r;
		}

		public bool Out()
		{
			bool r = turnedOff;
			turnedOff = false;
			return r;
		}

		public static implicit operator bool(DoubleSwitch s) { return s.value; }
	}
}
