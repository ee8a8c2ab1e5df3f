namespace PelvaLix
{
    /// <summary>Finds the ground between two points (the car traces one segment per wheel each step).</summary>
    public interface IRayTracer
    {
        /// <summary>
        /// A false result marks that wheel as without contact for the step.
        /// </summary>
        bool RayTrace(Vector3_d p1, Vector3_d p2, out RayTraceInfo rti);
    }
}
