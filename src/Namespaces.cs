// Namespaces that game files import while nothing of theirs is used: declared here so the imports resolve.
namespace Defines { }
namespace Datas.Music { }
namespace MyUtil { }
