// Namespaces that the game's files name in a using directive and that hold nothing the game uses.
namespace com.game.vo { }
namespace com.game.utils { }
namespace com.game.sound { }
namespace com.game.module.core { }
namespace com.game.data { }
namespace XGame { }
namespace Stage { }
namespace Casual.RedDot { }
namespace DataConfig { }
namespace Des.Pb.Protocol { }
