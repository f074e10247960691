// InitNewTower and InitResult import this namespace; nothing they call lives in it.
namespace Game.MyUtils
{
}
