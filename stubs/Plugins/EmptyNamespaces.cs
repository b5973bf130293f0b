// Stand-in of plug-in namespaces the scripts import but never use: empty declarations, compiled with the game.
namespace Cache { }
namespace CutLevel { }
namespace ex2D { }
namespace ex2D.Component { }
namespace TWEEN { }
namespace Fenlerel.Solaris { }
