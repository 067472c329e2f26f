/*
 * Builds Drop objects for tests, unsaved or saved, with or without use cases. The parameterless
 * overloads pass a null release, and the saved forms build an unsaved valid drop and then save it.
 * The forms with use cases create each one through TestUtilsUseCase with random points between 0
 * and 50, linked to the drop by DropID. Some overloads return, through out parameters, the total
 * points they assigned, so callers can compare sums.
 */
using System;
using System.Collections.Generic;
using Habanero.BO;
using UseCaseManager.BO;
using NUnit.Framework;

namespace UseCaseManager.Test.BO
{
	/// <summary>
	/// This is a utility class that creates test objects for use in unit tests for 
	/// the <see cref="Drop"/> class
	/// </summary>
	public class TestUtilsDrop
	{

		public static Drop CreateSavedDrop()
		{
			return CreateSavedDrop(null);
		}

		public static Drop CreateSavedDrop(Release release)
		{
			Drop drop = CreateUnsavedValidDrop(release);
			drop.Save();
			return drop;
		}

		public static Drop CreateUnsavedValidDrop(Release release)
		{

			// Start and end dates are drawn independently, so their order is not fixed. With no
			// release, ReleaseID is a new Guid that matches no stored release.
			Drop drop = new Drop()
			            	{
			            		StartDate = TestUtils.GetRandomDate(),
			            		EndDate = TestUtils.GetRandomDate(),
			            		Name = (string) TestUtils.GetRandomString(),
								ReleaseID = (release == null ? Guid.NewGuid() : release.ReleaseID)
			            	};
			return drop;
		}

		public static Drop CreateUnsavedValidDrop()
		{
			return CreateUnsavedValidDrop(null);
		}

		public static Drop CreateUnsavedDefaultDrop()
		{
			Drop drop = new Drop();
			return drop;
		}

		public static Drop CreateUnSavedDrop_WUseCases_BaselinePointsNull(int numberOfUseCases)
		{
			Drop drop = CreateUnsavedValidDrop();
			// These use cases get the drop's DropID, but they are neither added to drop.UseCases
			// nor saved here.
			for (int i = 0; i < numberOfUseCases; i++)
			{
				int pointsAssigned = TestUtils.GetRandomInt(0, 50);
				TestUtilsUseCase.CreateUnsavedValidUseCase(drop, pointsAssigned);
			}

			return drop;
		}

		public static Drop CreateSavedDrop_WUseCases(int numberOfUseCases)
		{
			Drop drop = CreateSavedDrop();
			for (int i = 0; i < numberOfUseCases; i++)
			{
				int pointsAssigned = TestUtils.GetRandomInt(0, 50);
				TestUtilsUseCase.CreateSavedUseCase(drop, pointsAssigned);
			}

			return drop;
		}

		public static Drop CreateSavedDrop_WUseCases(int numberOfUseCases, out int expectedTotalPoints)
		{
			expectedTotalPoints = 0;
			Drop drop = CreateSavedDrop();
			for (int i = 0; i < numberOfUseCases; i++)
			{
				int pointsAssigned = TestUtils.GetRandomInt(0, 50);
				TestUtilsUseCase.CreateSavedUseCase(drop, pointsAssigned);
				// A running sum of the random points: with 12 and 30 assigned, the out value is
				// 42.
				expectedTotalPoints = expectedTotalPoints + pointsAssigned;
			}

			return drop;
		}

		public static Drop CreateUnsavedDrop_WUseCases(int numberOfUseCases)
		{
			Drop drop = CreateUnsavedValidDrop();
			for (int i = 0; i < numberOfUseCases; i++)
			{
				int pointsAssigned = TestUtils.GetRandomInt(0, 50);
				// The helper sets DropID, and the use case is also added to drop.UseCases, so the
				// unsaved collection holds it.
				drop.UseCases.Add(TestUtilsUseCase.CreateUnsavedValidUseCase(drop, pointsAssigned));
			}

			return drop;
		}

		public static Drop CreateSavedDrop_WUseCases_AssignedPointNull(int numberOfUseCases,
		                                                                out int expectedTotalPoints,
		                                                                out int expectedBaselineTotalPoints)
		{
			expectedTotalPoints = 0;
			expectedBaselineTotalPoints = 0;
			Drop drop = CreateSavedDrop();
			for (int i = 0; i < numberOfUseCases; i++)
			{
				// Use cases are saved with null points, so both expected totals stay 0.
				TestUtilsUseCase.CreateSavedUseCase(drop, null);
			}

			return drop;
		}

		public static Drop CreateSavedDrop_WUseCases(Release release, int numberOfUseCases, out int expectedTotalPoints)
		{
			// The drop is saved under a random ReleaseID and only then relinked by adding it to
			// release.Drops. That new link is not saved here.
			Drop drop = CreateSavedDrop_WUseCases(numberOfUseCases, out expectedTotalPoints);
			release.Drops.Add(drop);
			return drop;
		}

		/// <summary>
		/// Fails on the first use case whose status is dirty.
		/// </summary>
		public static void AssertUseCasesNotDirty(IEnumerable<UseCase> cases)
		{
			foreach (UseCase useCase in cases)
			{
				Assert.IsFalse(useCase.Status.IsDirty);
			}
		}

		public static Drop CreateSavedDrop_WUseCases_BaseLinePointsNull_AssignedPointsNull(int numberOfUseCases,
		                                                                                    out int expectedTotalPoints,
		                                                                                    out int expectedBaselineTotalPoints)
		{
			expectedTotalPoints = 0;
			expectedBaselineTotalPoints = 0;
			Drop drop = CreateSavedDrop();
			for (int i = 0; i < numberOfUseCases; i++)
			{
				// Same body as CreateSavedDrop_WUseCases_AssignedPointNull.
				TestUtilsUseCase.CreateSavedUseCase(drop, null);
			}

			return drop;
		}
	}
}
