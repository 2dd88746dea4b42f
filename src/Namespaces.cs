// Namespaces of the maker's libraries that some files import and take nothing from.
namespace Direct.Statistics
{
}

namespace Direct.PersistentContainers
{
}

namespace Tanks.TankInventory
{
}

namespace AAds
{
}

namespace Zenmetor.Analytics
{
}

namespace Zenmetor.Constants
{
}

namespace ZENMETORCommon
{
}

namespace ZenmetorSocial
{
}

namespace ZenmetorOn.Requester
{
}

namespace Normandy.MiniWeapon.Logic.Projectile.Logic.Bullet
{
}
