/*
 * Serves expense records through list, get, create, update and delete endpoints. Each endpoint is
 * a one-line pass-through to the injected expense application service, so request shapes and
 * results are exactly those of the interface.
 */
using RenneVel.GeneralLedger.Expense;
using Asp.Versioning;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Melteria.Shared.Common;
using System;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace RenneVel.GeneralLedger
{
    /// <summary>
    /// If a member is added to IExpenseAppService, this class stops compiling until a matching
    /// action is written.
    /// </summary>
    [Authorize]
    [Area("generalLedger")]
    [RemoteService(Name = "GeneralLedger")]
    [Route("api/generalledger/Expense")]
    [ApiVersion("1.0", Deprecated = false)]
    public class ExpenseController : GeneralLedgerController, IExpenseAppService
    {
        private readonly IExpenseAppService ExpenseAppService;

        public ExpenseController(IExpenseAppService expenseAppService)
        {
            ExpenseAppService = expenseAppService;
        }

        /// <summary>
        /// GetList is a literal path segment, so it cannot be mistaken for the {id:Guid} route used
        /// by get, update and delete.
        /// </summary>
        [HttpGet("GetList")]
        public Task<ResultDto<PagedResultDto<ExpenseDto>>> GetListAsync(ExpenseGetListDto input) => ExpenseAppService.GetListAsync(input);

        [HttpGet("{id:Guid}")]
        public Task<ResultDto<ExpenseDto>> GetAsync(Guid id) => ExpenseAppService.GetAsync(id);

        [HttpPost]
        public Task<ResultDto<ExpenseDto>> CreateAsync(CreateExpenseDto input) => ExpenseAppService.CreateAsync(input);

        /// <summary>
        /// The id comes from the route and the changes come from the request. Both are forwarded as
        /// given, without being checked against each other here.
        /// </summary>
        [HttpPut("{id:Guid}")]
        public Task<ResultDto<ExpenseDto>> UpdateAsync(Guid id, UpdateExpenseDto input) => ExpenseAppService.UpdateAsync(id, input);

        [HttpDelete("{id:Guid}")]
        public Task<ResultDto> DeleteAsync(Guid id) => ExpenseAppService.DeleteAsync(id);
    }
}
