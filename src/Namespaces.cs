/*
 * The game's own namespaces that files import but that hold no type.
 */
namespace AssemblyCSharp { }
namespace PoolGame { }
namespace NGUI3DHelper { }
namespace DataPersistence { }
namespace Utils { }
namespace PlayerIOHelper { }
