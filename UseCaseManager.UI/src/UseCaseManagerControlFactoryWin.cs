/*
 * A ControlFactoryWin subclass that adds and overrides nothing.
 */
using Habanero.BO;
using Habanero.Base;
using Habanero.UI.Base;
using Habanero.UI.Win;
using UseCaseManager.BO;

namespace UseCaseManager.UI
{
    public class UseCaseManagerControlFactoryWin : ControlFactoryWin
    { }
}
