// Stand-in for the game's server protocol library: src names these namespaces in using lines and
// uses nothing in them, so each only holds an empty placeholder.
namespace Logic.Kernel { internal class Placeholder { } }
namespace Logic.Common { internal class Placeholder { } }
namespace Logic.Manager { internal class Placeholder { } }
namespace Logic.Packet { internal class Placeholder { } }
namespace Logic.Protocol { internal class Placeholder { } }
namespace Velrarex.Organic { internal class Placeholder { } }
namespace Velrarex.Organic.Service { internal class Placeholder { } }
namespace ProtoEnum { internal class Placeholder { } }
