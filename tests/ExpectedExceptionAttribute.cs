// Gives back NUnit 2's [ExpectedException(typeof(T))], which NUnit 3 dropped: the test passes only if it throws exactly T.
using System;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Commands;

namespace NUnit.Framework
{
	[AttributeUsage(AttributeTargets.Method)]
	public class ExpectedExceptionAttribute : NUnitAttribute, IWrapTestMethod
	{
		readonly Type expected;

		public ExpectedExceptionAttribute(Type exceptionType) { expected = exceptionType; }

		public TestCommand Wrap(TestCommand command) { return new Command(command, expected); }

		class Command : DelegatingTestCommand
		{
			readonly Type expected;

			public Command(TestCommand inner, Type expected) : base(inner) { this.expected = expected; }

			public override TestResult Execute(TestExecutionContext context)
			{
				Type thrown = null;
				try { innerCommand.Execute(context); }
				catch (Exception e) { thrown = (e is NUnitException && e.InnerException != null ? e.InnerException : e).GetType(); }
				// Exact type match: a subclass of T counts as a failure, and so does no exception
				// at all.
				if (thrown == expected)
					context.CurrentResult.SetResult(ResultState.Success);
				else
					context.CurrentResult.SetResult(ResultState.Failure, "Expected " + expected + " but " + (thrown == null ? "no exception was thrown" : "got " + thrown));
				return context.CurrentResult;
			}
		}
	}
}
