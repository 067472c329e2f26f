// Stands in for Rhino.Mocks (MockRepository and the AssertWasCalled extension), written from this project's
// calls; the mocks themselves are Moq's.
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;

namespace Rhino.Mocks
{
    public class MockRepository
    {
        private readonly List<Mock> _mocks = new List<Mock>();

        /// <summary>A mock whose every member answers its type's default value.</summary>
        public T DynamicMock<T>() where T : class
        {
            Mock<T> mock = new Mock<T>(MockBehavior.Loose) { DefaultValue = DefaultValue.Empty };
            _mocks.Add(mock);
            return mock.Object;
        }

        /// <summary>Leaves record mode: calls made before now are not counted as calls.</summary>
        public void ReplayAll()
        {
            _mocks.ForEach(m => m.Invocations.Clear());
        }
    }

    public static class RhinoMocksExtensions
    {
        /// <summary>Throws unless the mock received the call <paramref name="action"/> makes, with equal arguments.</summary>
        public static void AssertWasCalled<T>(this T mock, Action<T> action) where T : class
        {
            Mock<T> recorder = new Mock<T>();
            action(recorder.Object);
            IInvocation expected = recorder.Invocations.Single();
            bool called = Mock.Get(mock).Invocations.Any(i => i.Method == expected.Method
                && i.Arguments.SequenceEqual(expected.Arguments));
            if (!called)
            {
                throw new InvalidOperationException("Expected call " + expected + " was not made.");
            }
        }
    }
}
