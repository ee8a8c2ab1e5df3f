using NUnit.Framework;

// The first commit's LocksTest is built into the game with the Mocks it declares; NUnit runs its tests from here.
[TestFixture]
public class LocksTestRun : LocksTest
{
}
