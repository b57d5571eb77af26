/*
 * Tests that executing the view model's close command raises RequestClose exactly one time, by
 * counting handler calls.
 */
using Xunit;

namespace CloseTest.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void CloseCommand_RaisesRequestCloseOnce()
        {
            using (var vm = new Window1ViewModel().Start())
            {
                int requests = 0;
                // The lambda captures the local counter, so each raise of RequestClose adds one to
                // the value the assert reads.
                vm.RequestClose += () => requests++;

                vm.CloseCommand.Execute(null);

                Assert.Equal(1, requests);
            }
        }
    }
}
