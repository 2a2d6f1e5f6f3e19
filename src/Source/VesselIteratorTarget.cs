/*
 * A target iterator adds twenty-four parameter wrappers to the own-vessel iterator: one built from
 * lp.Distance and twenty-three CB_ entries built from the matching lp.CB_ members. The base
 * constructor runs first, then this constructor gives each field its own new Parameter and wraps
 * it with the flag false. The wrappers are created per instance, so each target iterator holds its
 * own set.
 */
namespace Brametro
{
	class VesselIteratorTarget : VesselIteratorOwn
	{
		/// <summary>
		/// This is the only wrapper here that is not a CB_ entry.
		/// </summary>
		public LazorParameters.ParameterWrapper param_Distance;
		public LazorParameters.ParameterWrapper param_CB_Distance;
		public LazorParameters.ParameterWrapper param_CB_Radius;
		public LazorParameters.ParameterWrapper param_CB_Mass;
		public LazorParameters.ParameterWrapper param_CB_GravParam;
		public LazorParameters.ParameterWrapper param_CB_ASLGee;
		public LazorParameters.ParameterWrapper param_CB_HasAtmosphere;
		public LazorParameters.ParameterWrapper param_CB_AtmosAlt;
		public LazorParameters.ParameterWrapper param_CB_ASLPressure;
		public LazorParameters.ParameterWrapper param_CB_ASLDensity;
		public LazorParameters.ParameterWrapper param_CB_ASLTemperature;
		public LazorParameters.ParameterWrapper param_CB_HasOxygen;
		public LazorParameters.ParameterWrapper param_CB_HasOcean;
		public LazorParameters.ParameterWrapper param_CB_IsTidallyLocked;
		public LazorParameters.ParameterWrapper param_CB_IsRotating;
		public LazorParameters.ParameterWrapper param_CB_RotationPeriod;
		public LazorParameters.ParameterWrapper param_CB_IsRotatingInverse;
		public LazorParameters.ParameterWrapper param_CB_OrbitPeriod;
		public LazorParameters.ParameterWrapper param_CB_OrbitVelocity;
		public LazorParameters.ParameterWrapper param_CB_OrbitEccentricity;
		public LazorParameters.ParameterWrapper param_CB_OrbitInclination;
		public LazorParameters.ParameterWrapper param_CB_MeanAnomaly;
		public LazorParameters.ParameterWrapper param_CB_EccentricAnomaly;
		public LazorParameters.ParameterWrapper param_CB_TrueAnomaly;

		/// <summary>
		/// Each field needs its own line here; a field declared above without a matching line stays
		/// null.
		/// </summary>
		public VesselIteratorTarget(LazorSystem system, Vessel vessel) : base(system, vessel)
		{
			// Every wrapper in this class gets false as its second argument.
			param_Distance = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.Distance), false);
			param_CB_Distance = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_Distance), false);
			param_CB_Radius = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_Radius), false);
			param_CB_Mass = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_Mass), false);
			param_CB_GravParam = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_GravParam), false);
			param_CB_ASLGee = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_ASLGee), false);
			param_CB_HasAtmosphere = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_HasAtmosphere), false);
			param_CB_AtmosAlt = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_AtmosAlt), false);
			param_CB_ASLPressure = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_ASLPressure), false);
			param_CB_ASLDensity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_ASLDensity), false);
			param_CB_ASLTemperature = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_ASLTemperature), false);
			param_CB_HasOxygen = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_HasOxygen), false);
			param_CB_HasOcean = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_HasOcean), false);
			param_CB_IsTidallyLocked = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_IsTidallyLocked), false);
			param_CB_IsRotating = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_IsRotating), false);
			param_CB_RotationPeriod = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_RotationPeriod), false);
			param_CB_IsRotatingInverse = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_IsRotatingInverse), false);
			param_CB_OrbitPeriod = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_OrbitPeriod), false);
			param_CB_OrbitVelocity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_OrbitVelocity), false);
			param_CB_OrbitEccentricity = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_OrbitEccentricity), false);
			param_CB_OrbitInclination = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_OrbitInclination), false);
			param_CB_MeanAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_MeanAnomaly), false);
			param_CB_EccentricAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_EccentricAnomaly), false);
			param_CB_TrueAnomaly = new LazorParameters.ParameterWrapper(new LazorParameters.Parameter(lp.CB_TrueAnomaly), false);
		}
	}
}
